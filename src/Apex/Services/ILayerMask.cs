namespace Apex.Services
{
    /// <summary>
    /// Simple interface of layer masks
    /// </summary>
    public interface ILayerMask
    {
        /// <summary>
        /// These mirror UnityEngine.LayerMask members so the mask can be used through this
        /// interface.
        /// </summary>
        int value { get; set; }
        string LayerToName(int layer);
        int NameToLayer(string layerName);
        int GetMask(string[] layerNames);
    }
}
