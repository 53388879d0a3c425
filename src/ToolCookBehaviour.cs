/*
 * An empty StateMachineBehaviour that overrides no callbacks, so it adds nothing.
 */
using UnityEngine;

public class ToolCookBehaviour : StateMachineBehaviour {
}
