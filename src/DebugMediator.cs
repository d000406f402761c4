/*
 * StrangeIoC event mediator for the debug view, with no behaviour.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class DebugMediator: EventMediator {
    public DebugMediator() {}
}
