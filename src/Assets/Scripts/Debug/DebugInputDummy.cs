/*
 * Adds nothing, keeping DebugInputBase's position setters and its 550 by 130 size.
 */
using UnityEngine;
using DebugCom;

public class DebugInputDummy : DebugInputBase {
}
