/// <summary>
/// Data a state carries for whoever set it (IFSMState.GetStateData/SetStateData).
/// </summary>
public class FSMStateData
{
}
