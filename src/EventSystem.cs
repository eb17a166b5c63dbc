/// <summary>
/// Keeps one multicast delegate per EventType. Registering and unregistering add or remove a
/// handler, and FireEvent calls every handler of that type. Firing a type with no handlers
/// registered throws, since its slot is null.
/// </summary>
public static class EventSystem {
    /// <summary>
    /// One slot for each value of EventType (VariableHolder.cs).
    /// </summary>
    private static EventDelegate[] _registrants = new EventDelegate [ System.Enum.GetValues( typeof( EventType ) ).Length ];

    public static void RegisterDelegate( EventDelegate eventDelegate, EventType eventType ) {
        _registrants[ ( int )eventType ] += eventDelegate;
    }
    public static void FireEvent( EventType eventType ) {
        _registrants[ ( int )eventType ].Invoke();
    }
    public static void UnRegisterDelegate( EventDelegate eventDelegate, EventType eventType ) {
        _registrants[ ( int )eventType ] -= eventDelegate;
    }
}
