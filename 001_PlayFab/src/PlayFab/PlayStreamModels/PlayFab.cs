/*
 * Declares plain data classes for PlayStream event payloads and the records nested in them, with
 * public fields and no behaviour. Each event class extends PlayStreamEventBase and adds the fields
 * of one event kind. The [Serializable] classes are records that these payloads carry, such as
 * NameIdentifier, APISettings and ExecuteCloudScriptResult. Nothing here checks or fills values,
 * so a reader gets exactly what a deserializer or caller put in. Nullable fields let a payload
 * mark a value as absent, separate from the type's default.
 */
namespace PlayFab.PlayStreamModels
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Has the same six fields as TitleModifiedGameBuildEventData. BuildId is declared as String,
    /// which is the same type as string in C#.
    /// </summary>
    public class TitleAddedGameBuildEventData : PlayStreamEventBase
    {
        public String BuildId;
        public List<Region> Regions;
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Holds the settings before and after a change, each as a full APISettings record, so
    /// comparing the two shows which flags changed.
    /// </summary>
    public class TitleAPISettingsChangedEventData : PlayStreamEventBase
    {
        public APISettings PreviousSettingsValues;
        public APISettings SettingsValues;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleCatalogUpdatedEventData : PlayStreamEventBase
    {
        public String CatalogVersion;
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Its fields match TitleHighErrorRateEventData. Level and AlertState are nullable, so an unset
    /// value is null rather than the enum's first member.
    /// </summary>
    public class TitleClientRateLimitedEventData : PlayStreamEventBase
    {
        public String GraphUrl;
        public string AlertEventId;
        public String API;
        public String ErrorCode;
        public AlertLevel? Level;
        public AlertStates? AlertState;
    }

    /// <summary>
    /// Summary is typed object, so a reader must check its runtime type before use; AbortedAt is
    /// nullable.
    /// </summary>
    public class TitleCompletedTaskEventData : PlayStreamEventBase
    {
        public String TaskType;
        public String TaskInstanceId;
        public bool IsAborted;
        public DateTime? AbortedAt;
        public TaskInstanceStatus? Result;
        public System.Object Summary;
    }

    /// <summary>
    /// The created, deleted, updated and started task events name the task with NameIdentifier.
    /// TitleScheduledCloudScriptExecutedEventData uses NameId instead, which has the same two
    /// fields.
    /// </summary>
    public class TitleCreatedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleDeletedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Details maps String keys to object values of any type; LimitValue and Value are plain
    /// doubles.
    /// </summary>
    public class TitleExceededLimitEventData : PlayStreamEventBase
    {
        public String LimitId;
        public String LimitDisplayName;
        public MetricUnit? Unit;
        public double LimitValue;
        public double Value;
        public Dictionary<String, System.Object> Details;
    }

    public class TitleHighErrorRateEventData : PlayStreamEventBase
    {
        public String GraphUrl;
        public string AlertEventId;
        public String API;
        public String ErrorCode;
        public AlertLevel? Level;
        public AlertStates? AlertState;
    }

    public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
    {
        public string PlayerId;
        public string PlayerRecoveryEmailAddress;
        public string PasswordResetId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Unlike TitleExceededLimitEventData, the price and value fields here are nullable doubles, so
    /// a missing previous or new value stays null instead of 0.
    /// </summary>
    public class TitleLimitChangedEventData : PlayStreamEventBase
    {
        public String LimitId;
        public String LimitDisplayName;
        public MetricUnit? Unit;
        public string TransactionId;
        public double? PreviousPriceUSD;
        public double? PreviousValue;
        public double? PriceUSD;
        public double? Value;
    }

    public class TitleModifiedGameBuildEventData : PlayStreamEventBase
    {
        public String BuildId;
        public List<Region> Regions;
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// DateCreated is non-nullable, so it always holds some DateTime even when unset, while Status
    /// may be null.
    /// </summary>
    public class TitleNewsUpdatedEventData : PlayStreamEventBase
    {
        public String NewsId;
        public String NewsTitle;
        public DateTime DateCreated;
        public NewsStatus? Status;
    }

    public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
    {
        public String PolicyName;
        public String NewPolicy;
        public string UserId;
        public string DeveloperId;
    }

    public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
    {
        public int Revision;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Has the fields of TitleLimitChangedEventData plus the previous and new level names and the
    /// UserId and DeveloperId fields.
    /// </summary>
    public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
    {
        public String LimitId;
        public String LimitDisplayName;
        public MetricUnit? Unit;
        public string TransactionId;
        public String PreviousLevelName;
        public double? PreviousPriceUSD;
        public double? PreviousValue;
        public String LevelName;
        public double? PriceUSD;
        public double? Value;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// CloudScriptExecutionResult carries the nested ExecuteCloudScriptResult record declared
    /// further down.
    /// </summary>
    public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
    {
        public NameId ScheduledTask;
        public String FunctionName;
        public ExecuteCloudScriptResult CloudScriptExecutionResult;
    }

    /// <summary>
    /// Disabled and Deleted are nullable bools, so a payload can leave either unstated. This
    /// differs from the non-nullable Deleted on the catalog and store events.
    /// </summary>
    public class TitleSecretKeyEventData : PlayStreamEventBase
    {
        public string SecretKeyId;
        public string SecretKeyName;
        public bool? Disabled;
        public DateTime? ExpiryDate;
        public bool? Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Parameter is an object of any shape, like Summary on the completed-task event.
    /// </summary>
    public class TitleStartedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string TaskType;
        public System.Object Parameter;
        public string TaskInstanceId;
        public string ScheduledByUserId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// StatisticVersion is a uint and so cannot be negative, unlike the int StatisticVersion of
    /// PlayerStatistic.
    /// </summary>
    public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
    {
        public String StatisticName;
        public uint StatisticVersion;
        public StatisticResetIntervalOption? ScheduledResetInterval;
        public DateTime? ScheduledResetTime;
    }        

    public class TitleStoreUpdatedEventData : PlayStreamEventBase
    {
        public String CatalogVersion;
        public string StoreId;
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleUpdatedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public bool HasRenamed;
        public string UserId;
        public string DeveloperId;

    }
    
    /// <summary>
    /// [Serializable] lets the runtime serializers handle these classes through their public
    /// fields.
    /// </summary>
    [Serializable]
    public class CouponGrantedInventoryItem
    {
        public string InstanceId;
        public string ItemId;
        public String CatalogVersion;
    }

    /// <summary>
    /// Level is free text here rather than an enum, and Data can hold any object.
    /// </summary>
    [Serializable]
    public class LogStatement
    {
        public String Level;
        public String Message;
        public System.Object Data;
    }

    [Serializable]
    public class ScriptExecutionError
    {
        public String Error;
        public String Message;
        public String StackTrace;
    }

    /// <summary>
    /// Logs is a list of LogStatement and Error is a ScriptExecutionError. MemoryConsumedBytes is a
    /// uint, while the request counts are ints.
    /// </summary>
    [Serializable]
    public class ExecuteCloudScriptResult
    {
        public String FunctionName;
        public int Revision;
        public System.Object FunctionResult;
        public List<LogStatement> Logs;
        public double ExecutionTimeSeconds;
        public double ProcessorTimeSeconds;
        public uint MemoryConsumedBytes;
        public int APIRequestsIssued;
        public int HttpRequestsIssued;
        public ScriptExecutionError Error;
    }

    /// <summary>
    /// ContinentCode and CountryCode are non-nullable here but nullable in EventLocation, so a
    /// PlayerLocation always has some value for both. Latitude and Longitude may be null in both.
    /// </summary>
    [Serializable]
    public class PlayerLocation
    {
        public ContinentCode ContinentCode;
        public CountryCode CountryCode;
        public String City;
        public double? Latitude;
        public double? Longitude;
    }

    /// <summary>
    /// AttributedAt is non-nullable, so it always holds some DateTime.
    /// </summary>
    [Serializable]
    public class AdCampaignAttribution
    {
        public String Platform;
        public String CampaignId;
        public DateTime AttributedAt;
    }

    /// <summary>
    /// Platform is nullable, so an unset platform stays null.
    /// </summary>
    [Serializable]
    public class PushNotificationRegistration
    {
        public PushNotificationPlatform? Platform;
        public String NotificationEndpointARN;
    }

    /// <summary>
    /// Platform is a nullable LoginIdentityProvider and may be null while the string fields are
    /// set.
    /// </summary>
    [Serializable]
    public class PlayerLinkedAccount
    {
        public LoginIdentityProvider? Platform;
        public string PlatformUserId;
        public String Username;
        public String Email;
    }

    [Serializable]
    public class PlayerStatistic
    {
        public string Id;
        public int StatisticVersion;
        public int StatisticValue;
        public String Name;
    }

    /// <summary>
    /// Has the same shape as NameId below, but the two are separate types and cannot be assigned to
    /// each other.
    /// </summary>
    [Serializable]
    public class NameIdentifier
    {
        public String Name;
        public string Id;
    }

    /// <summary>
    /// All eight flags are plain bools, so each defaults to false on a fresh instance.
    /// </summary>
    [Serializable]
    public class APISettings
    {
        public bool AllowClientToAddVirtualCurrency;
        public bool AllowClientToSubtractVirtualCurrency;
        public bool AllowClientToPostPlayerStatistics;
        public bool AllowClientToStartGames;
        public bool AllowServerToDeleteUsers;
        public bool UseSandboxPayments;
        public bool UseExternalGameServerProvider;
        public bool AllowNonUniquePlayerDisplayNames;
    }

    [Serializable]
    public class EventLocation
    {
        public ContinentCode? ContinentCode;
        public CountryCode? CountryCode;
        public String City;
        public double? Latitude;
        public double? Longitude;
    }

    [Serializable]
    public class NameId
    {
        public String Name;
        public string Id;
    }

    /// <summary>
    /// Holds two id strings and a plain bool flag.
    /// </summary>
    [Serializable]
    public class PlayStreamEventHistory
    {
        public string ParentTriggerId;
        public string ParentEventId;
        public bool TriggeredEvents;
    }
}
