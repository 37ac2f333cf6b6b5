using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One cell of the board. The cell never moves: BlockManager.BlockSwap moves the contents (colour,
/// type, status, releaseFlag, changeType, blockPos, lifePoint) between cells, while the plate,
/// changeTypeTemp, xReleaseFlag and particleFlag stay with the cell. The cell keeps BlockManager's
/// swapTotal, fallTotal, releaseTotal and releaseFinish counters true.
/// </summary>
public class Block : MonoBehaviour {

	public enum Status{
		Wait,
		Fall,
		Swap,
	}

	/// <summary>
	/// What a type of block does; blockAttributeList holds one per BlockManager.Type.
	/// </summary>
	public class Attribute{
		public List<string> spriteNames = new List<string>();
		public List<Material> particleMaterialList = new List<Material>();
		public List<Material> bonusParticleMaterialList = new List<Material>();
		public List<Material> bigParticleMaterialList = new List<Material>();
		public Material explosionMaterial;
		public string onSpriteName;
		public Vector3 onSpriteScale = new Vector3(54, 54, 1);
		public Vector3 spriteScale = new Vector3(54, 54, 1);

		// 揃った数がこれ以上ならこの種類になる
		public int specialCreateSameX = int.MaxValue;
		public int specialCreateSameY = int.MaxValue;
		public bool specialCreateCross;

		public bool sameCheckFlag = true;
		public bool swapPossible = true;
		public bool fallFlag = true;
		public bool releasePossible = true;
		public bool backgroundUse = true;
		public bool emptyFlag;
		public bool throughFlag;
		public bool autoRelease;

		public bool lineXReleaseFlag;
		public bool lineYReleaseFlag;
		public bool nineReleaseFlag;
		public bool sameColorReleaseFlag;
		public bool sideReleaseFlag;
		public List<int> releaseChangeType = new List<int>();
		public List<CallMethod> releaseFinishMethodList = new List<CallMethod>();
		// 出現確率(%)
		public int autoCreateProbability;

		public List<int> swapPossibleTypeList = new List<int>();
		public bool swapPossibleAllFlag;
		public bool swapReleaseFlag;
		public List<int> swapReleaseTypeSameColorList = new List<int>();
		public List<int> swapReleaseTypeSameColorLineReleaseList = new List<int>();
		public List<int> swapReleaseTypeDoubleSameColorReleaseList = new List<int>();
		public List<int> swapReleaseTypeAllReleaseList = new List<int>();
		public List<int> swapReleaseTypeNineCrossReleaseList = new List<int>();
		public List<int> swapReleaseTypeNineBombList = new List<int>();
		public List<int> swapReleaseTypeCrossReleaseList = new List<int>();

		public float slowTime;
		public float slowScale;
		public List<int> specialBlockToHinderList = new List<int>();

		public bool autoMoveFlag;
		public bool autoColorChangeFlag;
		public bool autoLongSwapFlag;
		public bool enemyFlag;
		public int lifePoint = 1;
		public bool clearBlockFlag;
	}

	#region リソース
	public UISprite sprite;
	public GameObject background;
	public UISprite hideSprite;
	public UISprite plate;
	public ParticleSystem particle;
	public ParticleSystem bonusParticle;
	public ParticleSystem bigParticle;
	public ParticleSystem plateExplosion;
	public BlockManager blockManager;
	#endregion

	#region 中身 (BlockSwapで入れ替わる)
	[HideInInspector] public int blockColor;
	[HideInInspector] public int type;
	[HideInInspector] public int changeType;
	[HideInInspector] public Status status;
	[HideInInspector] public bool releaseFlag;
	[HideInInspector] public Vector3 blockPos;
	[HideInInspector] public int lifePoint;
	#endregion

	#region マス
	[HideInInspector] public int changeTypeTemp;
	[HideInInspector] public bool xReleaseFlag;
	[HideInInspector] public bool particleFlag;
	[HideInInspector] public int indexX;
	[HideInInspector] public int indexY;
	int plateLife;
	#endregion

	// 演出
	float fallSpeed;
	Block swapTarget;
	bool swapSuccess;
	iTween.EaseType swapEase;
	float swapTimer = -1;
	float releaseTimer = -1;
	int releasePending;

	public float blockPosY{
		get{ return blockPos.y; }
		set{ blockPos.y = value; }
	}

	Attribute attribute{
		get{ return blockManager.blockAttributeList[type]; }
	}

	public void SetType(int type){
		SetType(type, true, true);
	}

	/// <summary>
	/// Changes no counter. With spriteChangeFlag false nothing visible changes either, which the
	/// trial swaps rely on; resetFlag false keeps lifePoint.
	/// </summary>
	public void SetType(int type, bool spriteChangeFlag, bool resetFlag){
		this.type = type;
		// The rainbow dummy keeps its colour; any other type's colour must index its sprites.
		int colorTotal = Mathf.Max(1, attribute.spriteNames.Count);
		if(!attribute.sameColorReleaseFlag && blockColor >= colorTotal){
			blockColor = blockColor % colorTotal;
		}
		if(resetFlag){
			lifePoint = attribute.lifePoint;
		}
		if(spriteChangeFlag){
			UpdateSprite();
		}
	}

	public void ChangeBlockColor(int color){
		blockColor = color;
		UpdateSprite();
	}

	void UpdateSprite(){
		Attribute a = attribute;
		sprite.enabled = a.spriteNames.Count > 0;
		if(sprite.enabled){
			sprite.spriteName = a.spriteNames[blockColor < a.spriteNames.Count ? blockColor : 0];
		}
		sprite.transform.localScale = a.spriteScale;
		hideSprite.enabled = !string.IsNullOrEmpty(a.onSpriteName);
		if(hideSprite.enabled){
			hideSprite.spriteName = a.onSpriteName;
			hideSprite.transform.localScale = a.onSpriteScale;
		}
		if(background.activeSelf != a.backgroundUse){
			background.SetActive(a.backgroundUse);
		}
		UpdateParticle();
	}

	/// <summary>
	/// Types without particle materials keep the last ones.
	/// </summary>
	public void UpdateParticle(){
		Attribute a = attribute;
		if(a.particleMaterialList.Count > 0){
			particle.renderer.material = a.particleMaterialList[blockColor < a.particleMaterialList.Count ? blockColor : 0];
		}
		if(a.bonusParticleMaterialList.Count > 0){
			bonusParticle.renderer.material = a.bonusParticleMaterialList[blockColor < a.bonusParticleMaterialList.Count ? blockColor : 0];
		}
	}

	/// <summary>
	/// The plate under the cell; BlockManager counts plateTotal itself when it lays them.
	/// </summary>
	public void SetPlateLife(int life){
		plateLife = life;
		plate.enabled = plateLife > 0;
		if(plate.enabled){
			plate.spriteName = blockManager.plateSpriteNames[plateLife - 1];
		}
	}

	public void AddLife(int value){
		lifePoint += value;
	}

	public void SwapStart(Block target, bool successFlag){
		SwapStart(target, successFlag, iTween.EaseType.easeOutQuad);
	}

	/// <summary>
	/// A successful swap's contents have already been exchanged, so the sprite comes from the
	/// partner's cell; a failed one goes toward the partner and back.
	/// </summary>
	public void SwapStart(Block target, bool successFlag, iTween.EaseType easeType){
		status = Status.Swap;
		blockManager.swapTotal++;
		swapTarget = target;
		swapSuccess = successFlag;
		swapEase = easeType;
		swapTimer = 0;
	}

	void UpdateSwap(){
		// The stall recovery in BlockManager stops swaps by setting Wait itself.
		if(status != Status.Swap){
			swapTimer = -1;
			return;
		}
		swapTimer += Time.deltaTime;
		float t = Mathf.Min(1, swapTimer / BlockManager.swapTime);
		float ease = (swapEase == iTween.EaseType.linear) ? t : t * (2 - t);
		Vector3 toPartner = swapTarget.transform.localPosition - transform.localPosition;
		sprite.transform.localPosition = blockPos + toPartner * (swapSuccess ? 1 - ease : (ease < 0.5f ? ease : 1 - ease));
		if(t < 1){
			return;
		}
		swapTimer = -1;
		status = Status.Wait;
		blockManager.swapTotal--;
		if(swapSuccess){
			blockManager.judgeFlag = true;
			SwapRelease(swapTarget);
		}
	}

	/// <summary>
	/// The combos of a swapped special block, by its lists and the partner's type. A slide into an
	/// empty cell fires nothing.
	/// </summary>
	void SwapRelease(Block target){
		Attribute a = attribute;
		int t = target.type;
		if(blockManager.blockAttributeList[t].emptyFlag){
			return;
		}
		bool fire = a.swapReleaseFlag || a.swapReleaseTypeSameColorList.Contains(t) || a.swapReleaseTypeSameColorLineReleaseList.Contains(t)
			|| a.swapReleaseTypeDoubleSameColorReleaseList.Contains(t) || a.swapReleaseTypeAllReleaseList.Contains(t)
			|| a.swapReleaseTypeCrossReleaseList.Contains(t) || a.swapReleaseTypeNineCrossReleaseList.Contains(t) || a.swapReleaseTypeNineBombList.Contains(t);
		if(!fire){
			return;
		}
		ReleaseTweenStart();
		if(a.swapReleaseTypeSameColorList.Contains(t)){
			ReleaseColor(target.blockColor);
		}
		if(a.swapReleaseTypeSameColorLineReleaseList.Contains(t)){
			// 同じ色が全部すぐはじける特殊ブロックになる
			int autoType = (t == (int)BlockManager.Type.CrossRelease) ? (int)BlockManager.Type.AutoReleaseCrossRelease : t + 2;
			foreach(Block block in blockManager.blocks){
				if(blockManager.blockAttributeList[block.type].sameCheckFlag && block.blockColor == target.blockColor && !block.releaseFlag){
					block.TypeChangeTweenStart(autoType);
				}
			}
		}
		if(a.swapReleaseTypeDoubleSameColorReleaseList.Contains(t)){
			ReleaseColor(target.blockColor);
			ReleaseColor((target.blockColor + Random.Range(1, blockManager.blockColorTotal)) % blockManager.blockColorTotal);
		}
		if(a.swapReleaseTypeAllReleaseList.Contains(t)){
			ReleaseArea(0, 0, blockManager.blockTotalX - 1, blockManager.blockTotalY - 1);
		}
		if(a.swapReleaseTypeCrossReleaseList.Contains(t)){
			ReleaseLines(0);
		}
		if(a.swapReleaseTypeNineCrossReleaseList.Contains(t)){
			ReleaseLines(1);
		}
		if(a.swapReleaseTypeNineBombList.Contains(t)){
			blockManager.nineReleaseEffect.Create(this);
			ReleaseArea(indexX - 2, indexY - 2, indexX + 2, indexY + 2);
		}
	}

	/// <summary>
	/// Starts the release of this block and fires its special behaviour. Does nothing on a block
	/// already releasing or one that cannot be released.
	/// </summary>
	public void ReleaseTweenStart(){
		if(releaseFlag || !attribute.releasePossible){
			return;
		}
		StartRelease();
		Attribute a = attribute;
		if(a.lineXReleaseFlag){
			blockManager.lineXReleaseEffect.Create(this);
			ReleaseArea(0, indexY, blockManager.blockTotalX - 1, indexY);
		}
		if(a.lineYReleaseFlag){
			blockManager.lineYReleaseEffect.Create(this);
			ReleaseArea(indexX, 0, indexX, blockManager.blockTotalY - 1);
		}
		if(a.nineReleaseFlag){
			blockManager.nineReleaseEffect.Create(this);
			ReleaseArea(indexX - 1, indexY - 1, indexX + 1, indexY + 1);
		}
		if(a.sameColorReleaseFlag){
			ReleaseColor(blockColor);
		}
		if(a.slowTime > 0){
			blockManager.SlowStart(a.slowScale, a.slowTime, true);
		}
		if(a.specialBlockToHinderList.Count > 0){
			foreach(Block block in blockManager.blocks){
				if(a.specialBlockToHinderList.Contains(block.type) && !block.releaseFlag){
					block.TypeChangeTweenStart((int)BlockManager.Type.Hinder);
				}
			}
		}
	}

	/// <summary>
	/// Joins the release wave and reappears as type once it is over; a block already releasing only
	/// takes the new type.
	/// </summary>
	public void TypeChangeTweenStart(int type){
		changeTypeTemp = (int)BlockManager.Type.Normal;
		changeType = type;
		TypeChangeEffect.Create(this);
		if(!releaseFlag){
			StartRelease();
		}
	}

	/// <summary>
	/// Counts the block into the wave, breaks one layer of the plate and starts the shrink.
	/// </summary>
	void StartRelease(){
		releaseFlag = true;
		blockManager.releaseTotal++;
		blockManager.releaseFlag = true;
		if(plateLife > 0){
			SetPlateLife(plateLife - 1);
			if(plateLife == 0){
				blockManager.plateTotal--;
				plateExplosion.renderer.material = blockManager.plateExplosionMaterial;
				plateExplosion.Play();
			}
		}
		UpdateParticle();
		ReleaseEffect.Create(this);
		releasePending++;
		releaseTimer = 0;
	}

	void UpdateRelease(){
		releaseTimer += Time.deltaTime;
		float t = releaseTimer / blockManager.blockReleaseTime;
		if(t < 1){
			sprite.transform.localScale = attribute.spriteScale * (1 - t);
			sprite.transform.localEulerAngles = new Vector3(0, 0, 360 * t);
			return;
		}
		sprite.transform.localScale = Vector3.zero;
		releaseTimer = -1;
		blockManager.releaseFinish += releasePending;
		releasePending = 0;
	}

	/// <summary>
	/// Releases every block of the colour that can match, with the rainbow effect on each.
	/// </summary>
	void ReleaseColor(int color){
		foreach(Block block in blockManager.blocks){
			if(blockManager.blockAttributeList[block.type].sameCheckFlag && block.blockColor == color && !block.releaseFlag){
				blockManager.rainbowBlockEffect.Create(block);
				block.ReleaseTweenStart();
			}
		}
	}

	/// <summary>
	/// The rows and the columns within width of this cell, with the line effects.
	/// </summary>
	void ReleaseLines(int width){
		blockManager.lineXReleaseEffect.Create(this);
		blockManager.lineYReleaseEffect.Create(this);
		ReleaseArea(0, indexY - width, blockManager.blockTotalX - 1, indexY + width);
		ReleaseArea(indexX - width, 0, indexX + width, blockManager.blockTotalY - 1);
	}

	/// <summary>
	/// Releases the blocks of the rectangle, clipped to the board. Blocks hit from the side
	/// (sideReleaseFlag) are left to BlockManager's neighbour pass.
	/// </summary>
	void ReleaseArea(int x0, int y0, int x1, int y1){
		for(int y = Mathf.Max(0, y0); y <= Mathf.Min(blockManager.blockTotalY - 1, y1); y++){
			for(int x = Mathf.Max(0, x0); x <= Mathf.Min(blockManager.blockTotalX - 1, x1); x++){
				Block block = blockManager.blocks[y, x];
				if(!blockManager.blockAttributeList[block.type].sideReleaseFlag){
					block.ReleaseTweenStart();
				}
			}
		}
	}

	/// <summary>
	/// A new block from the top: plain, or a type with autoCreateProbability percent.
	/// </summary>
	public void TypeRandom(){
		int newType = (int)BlockManager.Type.Normal;
		for(int i = 0; i < blockManager.blockAttributeList.Count; i++){
			int probability = blockManager.blockAttributeList[i].autoCreateProbability;
			if(probability > 0 && Random.Range(0, 100) < probability){
				newType = i;
				break;
			}
		}
		SetType(newType);
	}

	void Update(){
		if(blockManager.blocks == null || blockManager.blocks[indexY, indexX] != this){
			return;
		}
		if(swapTimer >= 0){
			UpdateSwap();
		}
		if(releaseTimer >= 0){
			UpdateRelease();
		}
		if(status == Status.Fall){
			UpdateFall();
		}
		hideSprite.transform.localPosition = sprite.transform.localPosition + Vector3.back * 2;
		if(attribute.clearBlockFlag && status == Status.Wait && !releaseFlag && AtBottom()){
			CollectClearBlock();
		}
	}

	void UpdateFall(){
		fallSpeed += BlockManager.gravity * Time.deltaTime;
		blockPosY += fallSpeed * Time.deltaTime;
		if(blockPosY <= 0){
			blockPos = Vector3.zero;
			fallSpeed = 0;
			status = Status.Wait;
			blockManager.fallTotal--;
			// 落下完了
			if(!SaveData.instance.data.muteFlag && !blockManager.fallFinishSound.isPlaying){
				blockManager.fallFinishSound.Play();
			}
		}
		sprite.transform.localPosition = blockPos;
	}

	/// <summary>
	/// Nothing but walls and hidden cells below: the clear block has reached the bottom.
	/// </summary>
	bool AtBottom(){
		for(int y = indexY + 1; y < blockManager.blockTotalY; y++){
			Attribute below = blockManager.blockAttributeList[blockManager.blocks[y, indexX].type];
			if(!below.throughFlag || below.emptyFlag){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A clear block at the bottom is collected: its goal counts go down and it is released,
	/// although clear blocks cannot be released otherwise.
	/// </summary>
	void CollectClearBlock(){
		switch(blockColor){
		case 0:
			blockManager.clearBlockATotal--;
			blockManager.clearBlockAExist--;
			break;
		case 1:
			blockManager.clearBlockBTotal--;
			blockManager.clearBlockBExist--;
			break;
		case 2:
			blockManager.clearBlockCTotal--;
			blockManager.clearBlockCExist--;
			break;
		}
		blockManager.clearBlockExist--;
		StartRelease();
	}
}
