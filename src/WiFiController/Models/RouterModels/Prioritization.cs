namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// High is 0, so default(Prioritization) is High, not Standard.
    /// </summary>
    public enum Prioritization
    {
        // Prioritize means to give the device a higher priority for 
        // connecting to the WAN circuit
        High,
        Standard,
        Low 
    }
}
