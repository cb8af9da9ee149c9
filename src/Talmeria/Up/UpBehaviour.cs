using UnityEngine;

namespace Talmeria.Up {
// The base of every Singleton<T>; Singleton declares Awake and OnDestroy, so this declares neither.
public class UpBehaviour : MonoBehaviour
{
}
} // namespace Talmeria.Up
