namespace SavingSystem
{
    /// <summary>
    /// What SaveSystem writes for a component: the file name, its folder under the save directory and
    /// the [Serializable] snapshot of its state.
    /// </summary>
    public interface SavingAssets
    {
        string ISaveID { get; }
        string ISubFolder { get; }
        object IGetAttributes();
        void ISetAttributes(object obj);
    }
}
