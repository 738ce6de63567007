/*
 * The van's chase camera. It is SmoothFollow, so vanCamera.height is SmoothFollow's static height
 * and damagescript's camera button switches both together.
 */
using System;
using UnityEngine;

[Serializable]
public class vanCamera : SmoothFollow
{
}
