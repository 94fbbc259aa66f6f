/*
 * A cut-in step that waits until no EventDirector exists, fires its stored trigger through the
 * GameManager, and keeps running until the manager stops playing the event.
 */
using UnityEngine;
using System.Collections;

class EventQueue : CutinSequence {
    private GameManager manager;
    private EventTrigger trigger;
    private bool recoverHud;

    /// <summary>
    /// Must run before Action; it returns itself so it can be chained.
    /// </summary>
    public EventQueue Initialize(GameManager manager, EventTrigger trigger, bool recoverHud) {
        this.manager = manager;
        this.trigger = trigger;
        this.recoverHud = recoverHud;
        return this;
    }

    public override IEnumerator Action() {
        while (EventDirector.IsExist()) {
            yield return null;
        }
        manager.FireEvent(trigger, recoverHud);
        while (manager.isPlayingEvent) {
            yield return null;
        }
    }
}
