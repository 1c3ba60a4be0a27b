namespace SuperPowers
{
    /// <summary>
    /// A power in play. The controller polls Expired every frame and calls Dispose at round end, so
    /// Dispose must undo the power's effects and be safe to call twice.
    /// </summary>
    public interface ISuperPower
    {
        SuperPower PowerType { get; }
        bool Expired { get; }
        void Dispose();
    }
}
