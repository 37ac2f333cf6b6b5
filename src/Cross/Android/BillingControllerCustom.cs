using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// The buy window's purchase with money: a paid purchase credits what the window's success list
	/// credits, then closes the window.
	/// </summary>
	public class BillingControllerCustom : BillingController {
		public void OnClickExecuteOnCode() {
			OnClickExecute();
		}

		public override void Success(JsonOperation jo) {
			BuyDiamondWindow window = GetComponent<BuyDiamondWindow>();
			foreach(global::CallMethod set in window.buySccessMethodList) {
				set.Send();
			}
			window.Close();
		}

		public override void Failure(JsonOperation jo) {
		}

		public override void Finally(JsonOperation jo) {
		}
	}
}
