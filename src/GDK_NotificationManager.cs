/*
 * Keeps one persistent instance that, on start, cancels previously scheduled local notifications,
 * clears delivered ones, and schedules a single repeating reminder through the plugin's
 * notification service. Start sets the daily repeat interval before registration and scheduling
 * run, because ScheduleNotification reads Interval. Each reminder takes its body from a random
 * entry of Messages and its Android title from Title. While enabled, the component also listens to
 * the service's static launch, receive and registration events, and those handlers only write log
 * lines.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;
using VoxelBusters.NativePlugins;
using UnityEngine.Advertisements;

public class GDK_NotificationManager : MonoBehaviour
{
    #region Singleton

    //Static reference of GDK_NotificationManager for Singleton behaviour
    public static GDK_NotificationManager Instance { get; private set; }

    #endregion

    #region Editor Variables
    
    /// <summary>
    /// Delay before the first notification, in hours. It is multiplied by 3600 to get seconds, so
    /// 24 fires one day after launch.
    /// </summary>
    [BoxGroup("Notification/Notification Timer (Hours)", true, false, 0)]
    [VerticalGroup("Notification", PaddingTop = 5, PaddingBottom = 5)]
    public int TimeValue;

    /// <summary>
    /// Repeat interval handed to the scheduled notification; Start assigns it before anything reads
    /// it.
    /// </summary>
    eNotificationRepeatInterval Interval;

    [BoxGroup("Notification/Text Settings", true, false, 0)]
    [DisplayAsString]
    [OnInspectorGUI("UpdateTitleValue")]
    public string Title;

    [BoxGroup("Notification/Text Settings", true, false, 0)]
    [MultiLineProperty]
    [ListDrawerSettings(Expanded = true, ShowIndexLabels = false)]
    public string[] Messages;

    #endregion

    /// <summary>
    /// Run by the inspector's GUI callback, so Title follows the project's product name whenever
    /// the component is drawn in the editor. At runtime Title keeps whatever value was serialized.
    /// </summary>
    private void UpdateTitleValue()
    {
        Title = Application.productName;
    }

    #region Unity Methods

    private void Awake()
    {
        // A second copy destroys its own GameObject and returns before touching Instance, so the
        // first copy stays the singleton and survives scene loads.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Clearing first means each launch replaces earlier schedules instead of adding another
        // repeating reminder on top of them.
        CancelAllLocalNotifications();

        Interval = eNotificationRepeatInterval.DAY;

        InitNotificationManager();
    }

    private void InitNotificationManager()
    {
        // Set notification types
        // NOTE : On iOS, user will be asked for notification permission once you execute this method.
        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Sound | NotificationType.Badge);

        ScheduleNotification(); 
    }


    #endregion

    #region Private Methods

    private void ScheduleNotification()
    {
        // Schedules notification to fire after every 'x' hours
        ScheduleLocalNotification(CreateNotification(TimeValue * 3600, Interval));
    }

    private CrossPlatformNotification CreateNotification(long _fireAfterSec, eNotificationRepeatInterval _repeatInterval)
    {
        //Get a random message to display
        System.Random BodyRandom = new System.Random();
        // The upper bound of Next is exclusive, so the index runs from 0 to Length - 1; with three
        // messages it is 0, 1 or 2. The same pick feeds both the alert body and the Android
        // ticker.
        int messageIndex = BodyRandom.Next(0, Messages.Length);

        // Create notification content
        CrossPlatformNotification.iOSSpecificProperties _iOSProperties = new CrossPlatformNotification.iOSSpecificProperties()
        {
            HasAction = true,
            AlertAction = "alert action",
        };

        CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties()
        {
            ContentTitle = Title,
            TickerText = Messages[messageIndex],
            LargeIcon = "Icon.png",
        };

        var _notification = new CrossPlatformNotification()
        {
            AlertBody = Messages[messageIndex],
            FireDate = DateTime.Now.AddSeconds(_fireAfterSec),
            RepeatInterval = _repeatInterval,
            SoundName = "Notification.mp3",
            UserInfo = new System.Collections.Generic.Dictionary<string, string>()
			{
                { "data", "custom data" },
            },
            // iOS specific
            iOSProperties = _iOSProperties,
            // USE : This is Android specific property, however, you can set up platform specific notification easily.
            AndroidProperties = _androidProperties,
        };

        return _notification;

    }

    /// <summary>
    /// Returns the service's string result for the scheduled notification, which
    /// ScheduleNotification discards.
    /// </summary>
    private string ScheduleLocalNotification(CrossPlatformNotification _notification)
    {
        return NPBinding.NotificationService.ScheduleLocalNotification(_notification);
    }

    private void CancelAllLocalNotifications()
    {
        NPBinding.NotificationService.CancelAllLocalNotification();
        NPBinding.NotificationService.ClearNotifications();
    }
    #endregion

    #region Delegates

    /// <summary>
    /// The service events are static, so handlers are added here and removed again in OnDisable;
    /// without the removal, a disabled or destroyed instance would still be invoked.
    /// </summary>
    void OnEnable()
    {
        // Registering callbacks
        NotificationService.DidFinishRegisterForRemoteNotificationEvent += DidFinishRegisterForRemoteNotificationEvent;
        NotificationService.DidLaunchWithLocalNotificationEvent += DidLaunchWithLocalNotificationEvent;
        NotificationService.DidLaunchWithRemoteNotificationEvent += DidLaunchWithRemoteNotificationEvent;
        NotificationService.DidReceiveLocalNotificationEvent += DidReceiveLocalNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent += DidReceiveRemoteNotificationEvent;
    }

    void OnDisable()
    {
        // Deregistering callbacks
        NotificationService.DidFinishRegisterForRemoteNotificationEvent -= DidFinishRegisterForRemoteNotificationEvent;
        NotificationService.DidLaunchWithLocalNotificationEvent -= DidLaunchWithLocalNotificationEvent;
        NotificationService.DidLaunchWithRemoteNotificationEvent -= DidLaunchWithRemoteNotificationEvent;
        NotificationService.DidReceiveLocalNotificationEvent -= DidReceiveLocalNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent -= DidReceiveRemoteNotificationEvent;
    }

	// Callback for LocalNotificationLaunchEvent event
	void DidLaunchWithLocalNotificationEvent (CrossPlatformNotification _notification)
	{
		// The handlers only log; the notification payload, including UserInfo, is never read.
		Debug.Log("Application did launch with local notification.");
	}

	// Callback for RemoteNotificationLaunchEvent event
	void DidLaunchWithRemoteNotificationEvent (CrossPlatformNotification _notification)
	{
		Debug.Log("Application did launch with remote notification.");
	}

	// Callback for LocalNotificationReceivedEvent event
	void DidReceiveLocalNotificationEvent (CrossPlatformNotification _notification)
	{
		Debug.Log("Application received local notification.");
	}

	// Callback for RemoteNotificationReceivedEvent event
	void DidReceiveRemoteNotificationEvent (CrossPlatformNotification _notification)
	{
		Debug.Log("Application received remote notification.");
	}

	// Callback for RegisterForRemoteNotificationsFinishEvent event
	void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
	{
		// string.Format inserts a null _error as empty text, so a registration that has no error
		// logs an empty value.
		Debug.Log(string.Format("Request to register for remote notification finished. Error = {0}.", _error));
	}
    #endregion
}
