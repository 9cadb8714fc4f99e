using UnityEngine;

/// <summary>
/// Sits on the code field; the handlers only fetch it.
/// </summary>
public class HighlightScrollSyncFixer : MonoBehaviour
{
}
