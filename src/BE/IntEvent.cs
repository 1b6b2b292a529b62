using UnityEngine;
using UnityEngine.Events;

namespace BE
{
/// <summary>
/// Unity event carrying an int value
/// </summary>
[System.Serializable]
public class IntEvent : UnityEvent<int>
{
}
}
