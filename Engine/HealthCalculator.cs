namespace BravoNor.Engine
{
    /// <summary>
    /// Works out the current health held by a health component.
    /// </summary>
    public interface HealthCalculator
    {
        int CalculateHealth(Component healthComponent);
    }
}
