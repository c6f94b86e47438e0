namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A hero's super block: while its health is at most HealthThreshold, hits charge the meter, and
    /// a full meter (MeterValue >= MeterMax) blocks a hit.
    /// </summary>
    public class SuperBlocker : BaseComponent
    {
        public int MeterValue;
        public int MeterMax;
        public int HealthThreshold;
        public SuperBlockTable SuperBlockTable;
    }
}
