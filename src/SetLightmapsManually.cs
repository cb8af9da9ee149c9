using UnityEngine;

// Marks a background part whose lightmaps are set by hand; BackgroundManager and MenuUIManager set the flags.
public class SetLightmapsManually : MonoBehaviour
{
    public bool m_setLightmapArray;
    public bool m_setLightmapValues;
}
