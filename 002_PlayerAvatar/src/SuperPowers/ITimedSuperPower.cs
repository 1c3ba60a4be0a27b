namespace SuperPowers
{
    /// <summary>
    /// A power that counts its own time down; the controller feeds it each frame's delta time.
    /// </summary>
    public interface ITimedSuperPower
    {
        void Update(float deltaTime);
    }
}
