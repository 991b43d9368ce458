/// <summary>
/// Serializable shapes for JSON localisation: an array of key and value string items.
/// </summary>
[System.Serializable]
public class LocalisationData
{
    public LocalisationItem[] items;
}

[System.Serializable]
public class LocalisationItem
{
    public string key;
    public string value;
}
