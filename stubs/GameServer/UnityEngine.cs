// Stands in for the Unity engine's namespace only: the linked MsgType.cs starts with `using UnityEngine;`
// but uses nothing of it, so the server needs no engine (it does not reference stubs/UnityEngine).
namespace UnityEngine
{
}
