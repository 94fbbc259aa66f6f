/*
 * Base class for a placed effect: Setup stores the caster and calls SetupImpl, after which Update
 * calls UpdateImpl each frame. Die starts the teardown coroutine, which by default waits one frame
 * before DieImpl removes the object.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 設置型エフェクト(罠)の基底クラス
/// Setupで術者を受け取り、以後毎フレームUpdateImpl、DieでDieCoroutineの後始末を経てDieImplで消える
/// </summary>
public class TrapObjectBehaviour : MonoBehaviour
{
	protected PartyBehaviour caster;

	private bool isSetup;
	private bool isDying;

	public void Setup(PartyBehaviour caster, float time)
	{
		this.caster = caster;
		SetupImpl(caster, time);
		isSetup = true;
	}

	public void Die()
	{
		// isDying makes a repeated Die start the coroutine only once, and it stops UpdateImpl at
		// once.
		if (!isDying)
		{
			isDying = true;
			StartCoroutine(DieCoroutine());
		}
	}

	private void Update()
	{
		if (isSetup && !isDying)
		{
			UpdateImpl();
		}
	}

	protected virtual void SetupImpl(PartyBehaviour caster, float time)
	{
	}

	protected virtual void UpdateImpl()
	{
	}

	protected virtual IEnumerator DieCoroutine()
	{
		yield return null;
		DieImpl();
	}

	protected virtual void DieImpl()
	{
		// 通信対戦ではサーバーがNetwork.Instantiateで置いたもの
		if (Network.isServer)
		{
			Network.Destroy(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
