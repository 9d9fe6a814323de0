/// <summary>
/// Where and how large a notification shows.
/// </summary>
public enum UINotificationParameters { TopSmall }
