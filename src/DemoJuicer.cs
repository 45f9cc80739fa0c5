/*
 * Squashes a fruit that enters the trigger by freezing it, parenting it here, playing Down and a
 * sound, tinting the pulp toward its paint colour, showing a coloured burst and adding juice.
 * After juicerInterval, Up hands the fruit back to DemoManager and allows the next squash.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 榨汁机ai
/// </summary>
public class DemoJuicer : BaseMonoBehaviour 
{
	private Renderer[] mRens;
	/// <summary>
	/// Cleared on entry and set again in Up, so only one fruit is squashed at a time.
	/// </summary>
	private bool mCanSquash = true;
	private Animator mAnim;
	private DemoPlayer mFruit;
	private Color mOriginColor = Color.white;
	private Material mCurMaterial;
	private Tweener mTween;
	/// <summary>
	/// The _Index shader value goes from 1 to 1.7 on the first squash and stays 1.7 afterwards.
	/// </summary>
	private float mLastIndex = 1f;
	private float mDstIndex = 1.7f;
	private Color mDstColor;
	private Transform mParticle1;
	private Transform mParticle2;

	private void Start()
	{
		mAnim = mTrans.GetComponentInParent<Animator>();
		// Filled with the sibling renderers whose names start with TK; LerpColor reads indices 0
		// to 2.
		mRens = new Renderer[3];
		
		Transform trans = mTrans.parent;
		Transform tf;
		int index = 0;
		
		for(int i = 0, imax = trans.childCount; i < imax; i++)
		{
			tf = trans.GetChild(i);
			
			if(tf.name.StartsWith("TK"))
			{
				mRens[index++] = tf.GetComponent<Renderer>();
			}
		}
	}

	/// <summary>
	/// 进入判断
	/// </summary>
	/// <param name="other">Other.</param>
	private void OnTriggerEnter(Collider other)
	{
		if(mCanSquash && other.IsTagOf("Player") && SceneSingleton<DemoManager>.Instance.isPlaying)
		{
			mCanSquash = false;
			mFruit = other.GetComponent<DemoPlayer>();
			
			mFruit.Freeze();
			mFruit.transform.parent = mTrans;
			mFruit.transform.SetToLocalAxisY(0.3f);
			mAnim.Play("Down");

			if(GlobalSingleton<AudioManager>.Instance != null)
			{
				GlobalSingleton<AudioManager>.Instance.PlaySound("squash", false, 1f);
			}

			// Up is called through Invoke by name, so renaming it would stop the fruit from being
			// released.
			this.Invoke("Up", SceneSingleton<DemoManager>.Instance.juicerInterval);
			ChangeColor(Data.FruitList[mFruit.fruitID].paintColor);

			Transform particle;
			string prefabName = "effect_baoZha_bai";
			
			// Fruit IDs not listed keep the white burst prefab.
			switch(mFruit.fruitID)
			{
			case 3:
			case 4:
			case 5:
			case 11:
			case 13:
			case 15:
			case 19://草莓,樱桃,山楂，柿子,辣椒，番茄，桑葚
				prefabName = "effect_baoZha_hong";
				break;
			case 1:
			case 10:
			case 12:
			case 18://香蕉,桃,梨,木瓜
				prefabName = "effect_baoZha_huang";
				break;
			case 0:
			case 6:
			case 16:
			case 20://苹果，芦柑，西柚，梅子
				prefabName = "effect_baoZha_lv";
				break;
			case 7://李子
				prefabName = "effect_baoZha_zi";
				break;
			case 8://蓝莓
				prefabName = "effect_baoZha_lan";
				break;
			}
			
			// A pooled effect is reused and replayed; otherwise a new one is loaded from
			// Game/Effect.
			particle = SceneSingleton<DemoManager>.Instance.GetEffect(prefabName);
			
			if(particle == null)
			{
				particle = ResCenter.InstantiateRes("Game/Effect/" + prefabName).transform;
			}
			else
			{
				particle.particleSystem.Play(true);
			}
			
			particle.parent = mTrans;
			particle.ResetLocalPos().SetLocalEulerAngles(new Vector3(-90, 0, 0));

			// Two slots hold pooled effects, each returned to DemoManager by its own callback
			// after 2 seconds; a third overlapping effect is destroyed instead.
			if(mParticle1 == null)
			{
				mParticle1 = particle;
				this.Invoke("Recycle1", 2f);
			}
			else if(mParticle2 == null)
			{
				mParticle2 = particle;
				this.Invoke("Recycle2", 2f);
			}
			else
			{
				Destroy(particle.gameObject, 2f);
			}

			SceneSingleton<DemoManager>.Instance.AddJuice();
		}
	}

	/// <summary>
	/// 回收水果后，状态还原
	/// </summary>
	private void Up()
	{
		mFruit.transform.parent = null;
		mFruit.transform.SetPos(new Vector3(Random.Range(-100, 100), -400, 0));
		SceneSingleton<DemoManager>.Instance.AddFruit(mFruit);
		mFruit = null;
		mCanSquash = true;
		mAnim.Play("Up");
	}

	/// <summary>
	/// 改变果肉的颜色，适配水果颜色。
	/// </summary>
	/// <param name="color">Color.</param>
	private void ChangeColor(Color color)
	{
		mDstColor = color;
		Invoke("LerpColor", 0.1f);
	}

	private void LerpColor() 
	{ 
		// On first use the first renderer's material instance is assigned to all three renderers,
		// so one tween colours them together.
		if(mCurMaterial == null)
		{
			mCurMaterial = mRens[0].material;
			
			for(int i = 0; i < 3; i++)
			{
				mRens[i].material = mCurMaterial;
			}
		}

		float t = 0;

		if(mTween != null)
		{
			mTween.Kill();
		}

		// Starting from the current colour lets a killed tween continue from wherever it stopped,
		// such as halfway between two fruit colours.
		mOriginColor = mCurMaterial.color;

		mTween = DOTween.To(() => t, x => t = x, 1, 0.2f)
		.OnUpdate(()=>{
			mCurMaterial.color = Color.Lerp(mOriginColor, mDstColor, t);
			mCurMaterial.SetFloat("_Index", Mathf.Lerp(mLastIndex, mDstIndex, t));
		})
		.OnComplete(()=>{
			mOriginColor = mDstColor;
			mLastIndex = mDstIndex;
		});
	}

	private void Recycle1()
	{
		SceneSingleton<DemoManager>.Instance.AddEffect(mParticle1);
		mParticle1 = null;
	}

	private void Recycle2()
	{
		SceneSingleton<DemoManager>.Instance.AddEffect(mParticle2);
		mParticle2 = null;
	}
}
