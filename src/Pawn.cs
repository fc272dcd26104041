/*
 * Base pawn that only stores position, rotation and scale in public fields and offers virtual
 * animation, visibility and bone hooks whose defaults do nothing, report no animation, or report
 * animation as done.
 */
using UnityEngine;

public class Pawn : MonoBehaviour
{
	public Vector3 Pos;
	public Quaternion Rot;
	public Vector3 Scale;
	public bool Visible
	{
		get { return Visible_Internal; }
		// Setting Visible stores the value and then calls Show, so subclasses that override Show
		// react to every assignment, even an unchanged one.
		set { Visible_Internal = value; Show(Visible_Internal); }
	}

	bool Visible_Internal;


	public virtual void SetPosition(Vector3 pos)
	{
		Pos = pos;
	}

	public virtual void SetRotation(Quaternion rot)
	{
		Rot = rot;
	}

	public virtual void SetScale(Vector3 scale)
	{
		Scale = scale;
	}

	public virtual Vector3 GetPosition()
	{
		return Pos;
	}

	public virtual Quaternion GetRotation()
	{
		return Rot;
	}

	public virtual void BuildVisuals(params UIDData[] data) { }

	public virtual bool PlayAnimation(int iAnimationIndex)
	{
		return false;
	}

	public virtual AnimationState GetAnimationStateByClip(int iAnimationIndex)
	{
		return null;
	}

	public virtual bool IsDoneAnimating()
	{
		return true;
	}

	public virtual bool IsDoneAnimating(int iAnimation)
	{
		return true;
	}


	public virtual bool IsPlayingAnimation(int iAnimation)
	{
		return false;
	}

	public virtual AnimationClip GetAnimationClip(int iAnimation)
	{
		return null;
	}


	public virtual void Show(bool bShow) { }

	public virtual Transform GetBoneTransform(string strBoneName)
	{
		return null;
	}

	public virtual void SetTime(float fTime) { }
}
