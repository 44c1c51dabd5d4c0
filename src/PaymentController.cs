/*
 * Drives diamond purchases started from the UI. Awake registers a callback with
 * ApplicationSetup.Initialize that sets up PaymentManager with either the offline config and
 * service or the regular pair, chosen by DORVARA.Config.UseOfflineUniyPay. Each PayForItemN reads
 * that flag again to pick its id, so the flag must not change after initialisation or ids will
 * miss the loaded config. PayForItemId shows loading and calls BuyItem. Success credits diamonds,
 * marks the user charged and shows a tip, while failure only closes loading and reports an error.
 */
using UnityEngine;

public class PaymentController : MonoBehaviour {
	public LoadingPanelController loadingController;

	public BuySuccessPanelController buySuccessController;

	void Awake () {
		ApplicationSetup.Initialize(delegate {
			if(DORVARA.Config.UseOfflineUniyPay) {
				DORVARA.Payment.PaymentManager.Initialize(new OfflinePaymentConfig(), new DORVARA.Payment.Services.TencentOfflinePayService(DORVARA.Config.GetChannel(), ProjectConfig.TencentOfflinePayOfferId, ProjectConfig.TencentOfflinePayGameName));
			} else {
				DORVARA.Payment.PaymentManager.Initialize(new PaymentConfig(), new DORVARA.Payment.Services.TencentPayService(DORVARA.Config.GetChannel(), UserDataManager.Instance.UUID, DORVARA.Config.ShortVersion()));
			}
		});
	}

	public void PayForItem1 () {
		if(DORVARA.Config.UseOfflineUniyPay) {
			PayForItemId(OfflinePaymentConfig.ItemId1);
		} else {
			PayForItemId(PaymentConfig.ItemId1);
		}
	}

	public void PayForItem2 () {
		if(DORVARA.Config.UseOfflineUniyPay) {
			PayForItemId(OfflinePaymentConfig.ItemId2);
		} else {
			PayForItemId(PaymentConfig.ItemId2);
		}
	}

	public void PayForItem3 (){
		if(DORVARA.Config.UseOfflineUniyPay) {
			PayForItemId(OfflinePaymentConfig.ItemId3);
		} else {
			PayForItemId(PaymentConfig.ItemId3);
		}
	}

	public void PayForItem4 () {
		if(DORVARA.Config.UseOfflineUniyPay) {
			PayForItemId(OfflinePaymentConfig.ItemId4);
		} else {
			PayForItemId(PaymentConfig.ItemId4);
		}
	}

	/// <summary>
	/// An id unknown to the loaded config only logs an error and never shows the loading panel.
	/// </summary>
	private void PayForItemId (string itemId) {
		DORVARA.Payment.Item item = DORVARA.Payment.PaymentManager.Instance.GetItem(itemId);
		if(item != null) {
			loadingController.ShowLoading();
			DORVARA.MtaUtil.ReportMakeOrderEvent(item.Price, item.Amount);
			DORVARA.Payment.PaymentManager.Instance.BuyItem (itemId, delegate (DORVARA.Payment.Item it) {
				loadingController.CloseLoading();
				UserDataManager.Instance.AddDiamonds(it.Amount);
				UserDataManager.Instance.SetCharged();
				buySuccessController.ShowTip(it.Amount);
				DORVARA.MtaUtil.ReportPayEvent(it.Price, it.Amount);
			}, delegate (string err) {
				loadingController.CloseLoading();
				DORVARA.MtaUtil.ReportError("buy diamond error:" + err);
			});
		} else {
			Debug.LogError("no item with id:" + itemId);
		}
	}
}
