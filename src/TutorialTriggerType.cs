/// <summary>
/// What can start a tutorial: a UI message, immediate activation, or menu load.
/// </summary>
public enum TutorialTriggerType
{
    UIMessageRecieved,
    ActivateImmediate,
    OnMenuLoaded
}
