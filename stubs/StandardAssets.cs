// A plain stand-in for Unity's Standard Assets: the scripts only switch these on and off.
using UnityEngine;

public class FPSInputController : MonoBehaviour { }

public class MouseLook : MonoBehaviour { }

public class CharacterMotor : MonoBehaviour { }
