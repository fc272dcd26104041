/*
 * Bank controller base that passes safe-enable to its parent and gives subclasses an overridable
 * OnDisable.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
    public class Menu_BankControllerBase : SafeEnable_Monobehaviour
    {
        public override void OnSafeEnable()
        {
            base.OnSafeEnable();
        }

        protected virtual void OnDisable()
        {
        }
    }
}
