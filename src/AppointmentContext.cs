using Microsoft.Office.Interop.Outlook;
using System;

/// <summary>
/// An appointment, the id of its meeting, and the values last pushed from it to the meeting.
/// </summary>
internal sealed class AppointmentContext
{
	public readonly AppointmentItem Appointment;

	private string meetingId;

	private string subject;

	private DateTime startUtc;

	private DateTime endUtc;

	private bool recurring;

	public AppointmentContext(AppointmentItem appointment)
	{
		Appointment = appointment;
	}

	public string GetMeetingId()
	{
		return meetingId;
	}

	public void SetMeetingId(string value)
	{
		meetingId = value;
	}

	public string GetSubject()
	{
		return subject;
	}

	public void SetSubject(string value)
	{
		subject = value;
	}

	public DateTime GetStartUtc()
	{
		return startUtc;
	}

	public void SetStartUtc(DateTime value)
	{
		startUtc = value;
	}

	public DateTime GetEndUtc()
	{
		return endUtc;
	}

	public void SetEndUtc(DateTime value)
	{
		endUtc = value;
	}

	public void SetRecurring(bool value)
	{
		recurring = value;
	}
}

internal static class AppointmentKeys
{
	/// <summary>
	/// The appointment's global id, which stays the same across saves and stores.
	/// </summary>
	public static string GetKey(AppointmentItem appointment)
	{
		return appointment.GlobalAppointmentID;
	}
}
