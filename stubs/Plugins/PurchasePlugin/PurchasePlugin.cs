// Stand-in for the game's in-app purchase plugin: sets up at once, has no purchase to resume, and answers
// every purchase unpaid (USER_CANCELED). Only a test may make it answer otherwise, by setting AnswerPurchase.
using System;

/// <summary>In-app purchases; every purchase is cancelled unless a test sets AnswerPurchase.</summary>
public static class PurchasePlugin
{
	public enum PurchaseErrorCode
	{
		USER_CANCELED,
		CONNECTION_ERROR,
		CONNECTION_APPSERVER_ERROR,
		INVALID_ITEM_ID,
		OUT_PERIOD_ERROR,
		QOOAPP_CANCELED,
	}

	/// <summary>For tests only: the answer to a purchase of a product id. Null (the default): unpaid, USER_CANCELED.</summary>
	public static Func<string, (bool IsPaid, PurchaseErrorCode ErrorCode)> AnswerPurchase;

	private static bool _is_setup_end;
	private static Action<bool, PurchaseErrorCode> _payment_callback;

	/// <summary>Sets up at once; paymentCallback gets the answer of each purchase.</summary>
	public static void SetupPaymentPlugin(UnityEngine.MonoBehaviour owner, Action<bool, PurchaseErrorCode> paymentCallback = null)
	{
		_payment_callback = paymentCallback;
		_is_setup_end = true;
	}

	public static bool IsSetupEnd()
	{
		return _is_setup_end;
	}

	/// <summary>Always false: setup does not fail.</summary>
	public static bool IsSetupError()
	{
		return false;
	}

	/// <summary>No purchase is left to resume.</summary>
	public static void ResumePurchase(UnityEngine.MonoBehaviour owner)
	{
	}

	public static bool isResumeEnd()
	{
		return true;
	}

	/// <summary>Answers the purchase at once through the setup's callback: unpaid unless AnswerPurchase says otherwise.</summary>
	public static void StartPurchaseUnity(string productId)
	{
		(bool IsPaid, PurchaseErrorCode ErrorCode) answer = AnswerPurchase != null
			? AnswerPurchase(productId)
			: (false, PurchaseErrorCode.USER_CANCELED);
		_payment_callback?.Invoke(answer.IsPaid, answer.ErrorCode);
	}

	public static void EndPaymentPlugin()
	{
		_payment_callback = null;
		_is_setup_end = false;
	}
}
