// Stand-in for the phone's native services (dialogs, sharing, local notifications, billing) and
// the plugin's settings asset. Dialogs and share sheets print and stay open until the host answers
// with a button label. Billing answers unpaid unless a test's own call switches purchases on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// The plugin's global entry point to each service.
/// </summary>
public static class NPBinding
{
	public static UI UI { get; } = new UI();
	public static Sharing Sharing { get; } = new Sharing();
	public static NotificationService NotificationService { get; } = new NotificationService();
	public static Billing Billing { get; } = new Billing();
}

namespace VoxelBusters.NativePlugins
{
	public delegate void AlertDialogCompletion(string _buttonPressed);
	public delegate void SharingCompletion(eShareResult _result);
	public enum eShareResult { CLOSED, COMPLETED }

	#region UI
	/// <summary>
	/// An open dialog: its title, message and button labels.
	/// </summary>
	public class Dialog
	{
		public string Title, Message;
		public string[] Buttons;
		internal Action<string> Completion;
	}

	public class UI
	{
		/// <summary>
		/// The open dialogs, the newest last; the host answers the newest.
		/// </summary>
		public readonly List<Dialog> OpenDialogs = new List<Dialog>();

		public void ShowAlertDialogWithSingleButton(string _title, string _message, string _button, AlertDialogCompletion _onCompletion)
		{
			ShowAlertDialogWithMultipleButtons(_title, _message, new[] { _button }, _onCompletion);
		}

		public void ShowAlertDialogWithMultipleButtons(string _title, string _message, string[] _buttons, AlertDialogCompletion _onCompletion)
		{
			Open(_title, _message, _buttons, label => _onCompletion?.Invoke(label));
		}

		public void SetPopoverPointAtLastTouchPosition()
		{
		}

		internal void Open(string title, string message, string[] buttons, Action<string> completion)
		{
			Debug.Log("Dialog: " + title + " | " + message + " [" + string.Join("] [", buttons) + "]");
			OpenDialogs.Add(new Dialog { Title = title, Message = message, Buttons = buttons, Completion = completion });
		}

		/// <summary>
		/// Presses a button of the newest dialog: false when there is none or no such button.
		/// </summary>
		public bool Answer(string label)
		{
			Dialog dialog = OpenDialogs.LastOrDefault();
			if (dialog == null || !dialog.Buttons.Contains(label))
			{
				return false;
			}
			OpenDialogs.Remove(dialog);
			dialog.Completion(label);
			return true;
		}
	}

	public class ShareSheet
	{
		public string Text { get; set; }
		public string URL { get; set; }
	}

	public class Sharing
	{
		/// <summary>
		/// Shows the sheet; the host answers CLOSED or COMPLETED.
		/// </summary>
		public void ShowView(ShareSheet _shareSheet, SharingCompletion _onCompletion)
		{
			string[] results = Enum.GetNames(typeof(eShareResult));
			NPBinding.UI.Open("Share", _shareSheet.Text + " " + _shareSheet.URL, results, label => _onCompletion(Enum.Parse<eShareResult>(label)));
		}
	}
	#endregion

	#region Notifications
	[Flags]
	public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }
	public enum eNotificationRepeatInterval { NONE, MINUTE, HOUR, DAY, WEEK, MONTH, YEAR }

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties
		{
			public bool HasAction { get; set; }
			public string AlertAction { get; set; }
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
			public string TickerText { get; set; }
			public string LargeIcon { get; set; }
		}

		public string AlertBody { get; set; }
		public DateTime FireDate { get; set; }
		public eNotificationRepeatInterval RepeatInterval { get; set; }
		public string SoundName { get; set; }
		public IDictionary<string, string> UserInfo { get; set; }
		public iOSSpecificProperties iOSProperties { get; set; }
		public AndroidSpecificProperties AndroidProperties { get; set; }
	}

	/// <summary>
	/// Keeps the scheduled local notifications; the host delivers them.
	/// </summary>
	public class NotificationService
	{
		public delegate void RegisterForRemoteNotificationCompletion(string _deviceToken, string _error);
		public delegate void ReceivedNotificationResponse(CrossPlatformNotification _notification);

		public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidLaunchWithLocalNotificationEvent;
		public static event ReceivedNotificationResponse DidLaunchWithRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveLocalNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;

		public readonly Dictionary<string, CrossPlatformNotification> Scheduled = new Dictionary<string, CrossPlatformNotification>();
		private int NextID;

		public void RegisterNotificationTypes(NotificationType _notificationTypes)
		{
		}

		public string ScheduleLocalNotification(CrossPlatformNotification _notification)
		{
			string id = (++NextID).ToString();
			Scheduled[id] = _notification;
			Debug.Log("Notification " + id + " scheduled for " + _notification.FireDate + ", repeating " + _notification.RepeatInterval + ": " + _notification.AlertBody);
			return id;
		}

		public void CancelAllLocalNotification()
		{
			Scheduled.Clear();
		}

		public void ClearNotifications()
		{
		}

		/// <summary>
		/// Delivers the first scheduled notification: received while running, or launched from.
		/// </summary>
		public bool Deliver(bool launched)
		{
			CrossPlatformNotification notification = Scheduled.Values.FirstOrDefault();
			if (notification == null)
			{
				return false;
			}
			Debug.Log("Notification: " + notification.AndroidProperties?.ContentTitle + " | " + notification.AlertBody);
			(launched ? DidLaunchWithLocalNotificationEvent : DidReceiveLocalNotificationEvent)?.Invoke(notification);
			return true;
		}
	}
	#endregion

	#region Billing
	[Serializable]
	public class BillingProduct
	{
		public string Name;
		public string Description;
		public string ProductIdentifier;
		public bool IsConsumable;
	}

	[Serializable]
	public class BillingSettings
	{
		public BillingProduct[] Products;
	}

	/// <summary>
	/// The plugin's settings asset, Resources/NPSettings.asset.
	/// </summary>
	public class NPSettings : ScriptableObject
	{
		public BillingSettings BillingSettings;

		public static BillingSettings Billing
		{
			get { return ((NPSettings)Resources.Load("NPSettings")).BillingSettings; }
		}
	}

	/// <summary>
	/// The store: unpaid (every purchase fails, nothing is restored) unless PurchasesEnabled.
	/// </summary>
	public class Billing
	{
		public bool PurchasesEnabled { get; set; }
		private readonly List<BillingProduct> Bought = new List<BillingProduct>();

		/// <summary>
		/// Answers with the product, and an error when it was not paid.
		/// </summary>
		public void BuyProduct(BillingProduct _product, Action<BillingProduct, string> _onFinished)
		{
			if (!PurchasesEnabled)
			{
				_onFinished(_product, "Payment declined.");
				return;
			}
			Bought.Add(_product);
			_onFinished(_product, null);
		}

		/// <summary>
		/// Answers with the non-consumables bought, or an error when there are none.
		/// </summary>
		public void RestorePurchases(Action<BillingProduct[], string> _onFinished)
		{
			BillingProduct[] restored = Bought.Where(p => !p.IsConsumable).ToArray();
			_onFinished(restored, restored.Length == 0 ? "No purchases to restore." : null);
		}

		/// <summary>
		/// Back to unpaid with nothing bought, for a new session.
		/// </summary>
		public void Reset()
		{
			PurchasesEnabled = false;
			Bought.Clear();
		}
	}
	#endregion
}
