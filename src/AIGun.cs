using UnityEngine;

/// <summary>
/// The enemy's gun. Each shot rolls every projectile against the archetype's hit chance, scaled by the degradation
/// table and lowered by the player's heavy rounds; a hit lands on the head, the body or a limb by the archetype's
/// percentages and reaches the player through Projectile. The rounds left are kept on the blackboard for the
/// behaviour tree.
/// </summary>
public class AIGun : Gun
{
	private static readonly AvatarAnimationEnum[] LimbRegions = { AvatarAnimationEnum.lf_loleg_col, AvatarAnimationEnum.lf_upleg_col, AvatarAnimationEnum.rt_loleg_col, AvatarAnimationEnum.rt_upleg_col, AvatarAnimationEnum.lf_loarm_col, AvatarAnimationEnum.lf_uparm_col, AvatarAnimationEnum.rt_loarm_col, AvatarAnimationEnum.rt_uparm_col };

	public float accuracyScaler = 1.0f;
	public float damageScaler = 1.0f;

	private AIDesignParameters mDesignParameters;
	private AICharacterBlackBoard mBlackBoard;

	public static AIGun Create(string strUIDGun, AIDesignParameters designParameters, Pawn owner, AICharacterBlackBoard blackBoard)
	{
		return new AIGun(CombatItemData.Create(new UIDData(strUIDGun)), designParameters, blackBoard);
	}

	private AIGun(CombatItemData gd, AIDesignParameters designParameters, AICharacterBlackBoard blackBoard)
		: base(gd, null)
	{
		mDesignParameters = designParameters;
		mBlackBoard = blackBoard;
		SetAmmoCount(GetMaxAmmoCount());
	}

	public override int GetMaxAmmoCount()
	{
		return mDesignParameters.MaxAmmoCount;
	}

	public override void SetAmmoCount(int iAmmoCount)
	{
		currentAmmoCount = Mathf.Clamp(iAmmoCount, 0, GetMaxAmmoCount());
		mBlackBoard.Set<int>(AICharacterBlackBoard.PROP_AmmoCount, currentAmmoCount);
	}

	public override void Shoot()
	{
		if (currentAmmoCount <= 0)
		{
			return;
		}
		SetAmmoCount(currentAmmoCount - 1);

		float fHitChance = mDesignParameters.PercentageOfHits * accuracyScaler - mBlackBoard.GetHeavyRoundAccuracyModifier();
		string strDamageType = gunData != null ? gunData.WeaponType.ToString() : WeaponTypeEnum.Handgun.ToString();
		int iProjectiles = (int)mDesignParameters.NumberOfProjectiles;
		for (int i = 0; i < iProjectiles; i++)
		{
			if (Random.value >= fHitChance)
			{
				continue;
			}
			float fRegionRoll = Random.value;
			AvatarAnimationEnum region = LimbRegions[Random.Range(0, LimbRegions.Length)];
			if (fRegionRoll < mDesignParameters.PercentageOfHeadShots)
			{
				region = AvatarAnimationEnum.head_col;
			}
			else if (fRegionRoll < mDesignParameters.PercentageOfHeadShots + mDesignParameters.PercentageOfBodyShots)
			{
				region = AvatarAnimationEnum.stomach_col;
			}
			Projectile.Fire("player", mDesignParameters.Damage * damageScaler, strDamageType, mDesignParameters.DamageShakeIntensity, mDesignParameters.DamageShakeSeconds, this, region, new Projectile.RoundInfo(iProjectiles));
		}
	}

	public override void Reload()
	{
		SetAmmoCount(GetMaxAmmoCount());
	}

	/// <summary>
	/// The gun holds nothing that outlives the fight.
	/// </summary>
	public void Shutdown()
	{
	}
}
