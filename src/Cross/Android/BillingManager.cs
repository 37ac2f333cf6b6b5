using System;
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross.Android {
	/// <summary>
	/// Asks the device's billing plug-in for a purchase. The plug-in answers the order number, or
	/// nothing when the product was not paid for.
	/// </summary>
	public class BillingManager : AndroidBase<BillingManager> {
		protected override string ClassName {
			get { return "billing.BillingPlugin"; }
		}

		// The store's product id of each BillingProductId, in its order.
		static readonly string[] storeIds = {
			ProductList.CONTINUE_TICKET, ProductList.LIFE_POINT_5X, ProductList.RAINBOW_3X, ProductList.SWORD_3X,
		};

		/// <summary>
		/// A paid purchase is recorded on the server, then success or failure follows its answer; an
		/// unpaid one calls failure at once. finally runs last either way.
		/// </summary>
		public static void Purchase(
			int userId, BillingProductId productId,
			int? int01, int? int02, int? int03, int? int04, int? int05,
			string string01, string string02, string string03, string string04, string string05,
			Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally
		) {
			string storeId = storeIds[(int)productId];
			string orderNumber = Call<string>("purchase", userId, storeId);
			JsonOperation operation = null;
			operation = JsonManager.Create(URL.InsertUserPurchase,
				() => { success(operation); @finally(operation); },
				() => { failure(operation); @finally(operation); },
				Post.DeviceID, Global.deviceId,
				Post.PruductId, storeId,
				Post.OrderNumber, orderNumber,
				Post.UserState1, int01.ToString(), Post.UserState2, int02.ToString(), Post.UserState3, int03.ToString(),
				Post.UserState4, int04.ToString(), Post.UserState5, int05.ToString(),
				Post.UserState6, string01, Post.UserState7, string02, Post.UserState8, string03,
				Post.UserState9, string04, Post.UserState10, string05,
				Post.AppVerStr, Post.AppVer);
			if(string.IsNullOrEmpty(orderNumber)) {
				failure(operation);
				@finally(operation);
				return;
			}
			operation.Start();
		}
	}
}
