namespace SavingSystem
{
    /// <summary>
    /// Result of SaveSystem.LoadData: whether a snapshot was read, and the snapshot.
    /// </summary>
    public class LoadDataCallback
    {
        public bool loadSuccess;
        public object data;
    }
}
