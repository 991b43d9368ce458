namespace SavingSystem
{
    /// <summary>
    /// Save, load and reset hooks of a component that keeps its state between runs.
    /// </summary>
    public interface SavingScript
    {
        void ISaveMethod();
        void ILoadMethod();
        void IResetSave();
    }
}
