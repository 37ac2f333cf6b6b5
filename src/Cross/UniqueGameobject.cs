/*
 * If base Awake returns true and Instance lives on another object, this copy and its object are
 * destroyed.
 */
using UnityEngine;

namespace Cross
{
	//シーンに1つのゲームオブジェクト
	public class UniqueGameobject : Singleton<UniqueGameobject>
	{
		void Awake()
		{
			if(base.Awake() == true){
				//同じインスタンスが存在するため、破棄
				if(this.gameObject != Instance.gameObject)
				{
					Destroy(this);
					GameObjectCustom.Destroy(this.gameObject);
				}
			}
		}
	}
}
