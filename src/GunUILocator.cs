/// <summary>
/// The place on the screen under which the gun's reticle and reload prompts are laid out.
/// </summary>
public class GunUILocator : SingletonMonoBehaviour<GunUILocator>
{
}
