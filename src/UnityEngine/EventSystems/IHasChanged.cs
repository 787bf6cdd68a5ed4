/*
 * Declares a one-method change callback interface twice: inside UnityEngine.EventSystems and
 * globally.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public interface IHasChanged : IEventSystemHandler
    {
        void HasChanged();
    }
}

public interface IHasChanged : IEventSystemHandler {
	void HasChanged ();
}
