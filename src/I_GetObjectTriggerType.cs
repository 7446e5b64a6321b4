/// <summary>
/// Lets an EventTrigger match an entering object by the kind of object it is.
/// </summary>
public interface I_GetObjectTriggerType
{
	ObjectTriggerType GetTriggerType();
}
