/// <summary>
/// The service holds no meeting under the appointment's meeting id.
/// </summary>
internal sealed class MeetingNotFoundException : System.Exception
{
}

/// <summary>
/// The service could not schedule the meeting.
/// </summary>
internal sealed class ScheduleException : System.Exception
{
}
