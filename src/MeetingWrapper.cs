/*
 * Ties an Outlook appointment to its scheduled meeting so that saves in Outlook keep the meeting
 * in step. Register creates one wrapper per appointment key in a static table, skipping
 * occurrences of a series, and each wrapper listens to the appointment's Open and Write events. On
 * Write, if the wrapper is not deleted and the appointment's subject, UTC times or recurrence
 * differ from the meeting, MeetingScheduler.UpdateMeeting is called, and any error cancels the
 * save. GetMeeting caches the meeting and re-finds it through the scheduler whenever it is missing
 * or detached, or the scheduler is disconnected.
 */
using Blizz;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
internal sealed partial class MeetingWrapper
{
	private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(MeetingWrapper));

	private readonly MeetingScheduler scheduler;

	private readonly AppointmentContext context;

	/// <summary>
	/// The cached meeting: GetMeeting clears it after a COM failure and refills it from
	/// scheduler.FindMeeting, and FormatBody reads it directly, so it must already have been
	/// fetched before FormatBody runs.
	/// </summary>
	private IBlizzScheduledMeeting2 meeting;

	/// <summary>
	/// Set through DiscardMeeting once the meeting has been removed; OnWrite then skips updating
	/// and, if the save was cancelled, shows a message.
	/// </summary>
	private bool deleted;

	/// <summary>
	/// Shared by all wrappers and keyed by AppointmentKeys.GetKey; Find returns null for any key
	/// that Register never added.
	/// </summary>
	private static readonly Dictionary<string, MeetingWrapper> meetings = new Dictionary<string, MeetingWrapper>();

	public MeetingWrapper(AppointmentItem appointment, MeetingScheduler scheduler)
	{
		this.scheduler = scheduler;
		context = new AppointmentContext(appointment);
		// The handlers stay attached to this appointment object, so each later open or save of it
		// reaches this wrapper.
		appointment.Open += OnOpen;
		appointment.Write += OnWrite;
	}

	public bool IsDeleted()
	{
		return deleted;
	}

	public void SetDeleted(bool value)
	{
		deleted = value;
	}

	public IBlizzScheduledMeeting2 GetMeeting()
	{
		// Runs at most two passes: a COMException other than the code that OnWrite treats as
		// aborted drops the cached meeting and retries once, and after two such failures a bare
		// COMException is thrown.
		for (int attempts = 2; attempts > 0; attempts--)
		{
			try
			{
				bool attached = false;
				try
				{
					attached = meeting != null && meeting.IsAttached;
				}
				catch (COMException ex)
				{
					// This error code is ignored while checking IsAttached. The meeting is then
					// re-fetched because attached stays false.
					if (ex.ErrorCode != -2147023174)
					{
						Logger.Info(ResourceStrings.LookupString(1245483724));
					}
				}
				// A fresh lookup also happens when the scheduler reports that it is disconnected,
				// even if the cached meeting still reports that it is attached.
				if (meeting == null || !attached || !scheduler.IsConnected())
				{
					meeting = scheduler.FindMeeting(context);
					if (meeting == null)
					{
						// This exception is not a COMException, so it leaves the retry loop at
						// once; OnWrite answers it by offering to delete the appointment.
						throw new MeetingNotFoundException();
					}
				}
				return meeting;
			}
			catch (COMException ex)
			{
				meeting = null;
				// This error code is passed on unchanged, with the cache already cleared, so
				// OnWrite can treat it as an abort.
				if (ex.ErrorCode == -2147467260)
				{
					throw;
				}
			}
		}
		throw new COMException();
	}

	public static void Register(AppointmentItem appointment, MeetingScheduler scheduler)
	{
		bool hasAppointment = appointment != null;
		// Null appointments and occurrences of a recurring series are skipped before any key is
		// computed.
		bool isOccurrence = hasAppointment && appointment.RecurrenceState == OlRecurrenceState.olApptOccurrence;
		Logger.DebugFormat(ResourceStrings.LookupString(1245483663), hasAppointment, isOccurrence);
		if (!hasAppointment || isOccurrence)
		{
			return;
		}
		string key = AppointmentKeys.GetKey(appointment);
		Logger.DebugFormat(ResourceStrings.LookupString(1245483592), key);
		// For a key already present, the first wrapper is kept and the new appointment object gets
		// no event handlers.
		if (!meetings.ContainsKey(key))
		{
			meetings.Add(key, new MeetingWrapper(appointment, scheduler));
		}
		Logger.InfoFormat(ResourceStrings.LookupString(1245483624), meetings.Count);
	}

	public static MeetingWrapper Find(AppointmentItem appointment)
	{
		string key = AppointmentKeys.GetKey(appointment);
		if (!meetings.ContainsKey(key))
		{
			return null;
		}
		return meetings[key];
	}

	private string FormatBody(string body)
	{
		// Every occurrence of a looked-up string is stripped from the meeting id before the id is
		// appended to the scheduler's URL prefix.
		string strippedMeetingId = context.GetMeetingId().Replace(ResourceStrings.LookupString(1245483634), string.Empty);
		string meetingUrl = scheduler.GetText(BlizzTextResourceID.BlizzTextResourceIDMeetingURLPrefix) + strippedMeetingId;
		string timeZoneName = context.Appointment.StartTimeZone.Name;
		int separatorIndex = timeZoneName.IndexOf(ResourceStrings.LookupString(1245485564));
		// The zone name is cut just after the first separator when that separator lies past index
		// 0; for example, a separator at index 9 keeps the first 10 characters, while one at index
		// 0, or none at all, keeps the whole name.
		timeZoneName = ((separatorIndex > 0) ? timeZoneName.Substring(0, separatorIndex + 1) : timeZoneName);
		// Placeholders are replaced in order, so text inserted by an earlier Replace is searched
		// by later ones; the conference data comes from the cached field, not from GetMeeting.
		return body.Replace(ResourceStrings.LookupString(1245483530), ResourceStrings.LookupString(1245483525)).Replace(ResourceStrings.LookupString(1245483549), context.GetMeetingId()).Replace(ResourceStrings.LookupString(1245483563), meetingUrl)
			.Replace(ResourceStrings.LookupString(1245483581), string.Empty)
			.Replace(ResourceStrings.LookupString(1245483456), string.Empty)
			.Replace(ResourceStrings.LookupString(1245483499), context.Appointment.Session.CurrentUser.Name)
			.Replace(ResourceStrings.LookupString(1245483512), meeting.ConferenceData)
			.Replace(ResourceStrings.LookupString(1245483405), meeting.CustomConferenceData)
			.Replace(ResourceStrings.LookupString(1245483434), context.Appointment.Start.ToString(ResourceStrings.LookupString(1245483454)))
			.Replace(ResourceStrings.LookupString(1245483446), context.Appointment.Start.ToString(ResourceStrings.LookupString(1245483354)))
			.Replace(ResourceStrings.LookupString(1245483346), context.Appointment.End.ToString(ResourceStrings.LookupString(1245483354)))
			.Replace(ResourceStrings.LookupString(1245483364), context.Appointment.StartTimeZone.ID + ResourceStrings.LookupString(1245483273) + timeZoneName);
	}

	private void RefreshRecipients()
	{
		// A recipient is added and then removed at the index that Add reported, so the recipient
		// list ends as it was.
		int index = context.Appointment.Recipients.Add(ResourceStrings.LookupString(1245483265)).Index;
		context.Appointment.Recipients.Remove(index);
	}

	public void DeleteAppointment()
	{
		Logger.Error(ResourceStrings.LookupString(1245483306), null);
		// Nothing changes unless the user answers Yes; the meeting is then removed from the
		// scheduler and marked deleted before the appointment itself is deleted.
		if (MessageBox.Show(string.Format(Resources.GetString(ResourceStrings.LookupString(1245483204)), context.GetMeetingId()), string.Empty, MessageBoxButtons.YesNo) == DialogResult.Yes)
		{
			DiscardMeeting();
			context.Appointment.Delete();
			Logger.Info(ResourceStrings.LookupString(1245483244));
		}
	}

	private void DiscardMeeting()
	{
		scheduler.RemoveMeeting(context);
		SetDeleted(true);
	}

	private bool HasAppointmentChanged()
	{
		// A deleted wrapper counts as changed without fetching anything; otherwise each comparison
		// calls GetMeeting, which may re-find the meeting, and recurrence is compared with
		// SaveForReUse.
		return IsDeleted() || string.CompareOrdinal(context.Appointment.Subject, GetMeeting().Subject) != 0 || DateTime.Compare(context.Appointment.StartUTC, GetMeeting().StartTimeUtc) != 0 || DateTime.Compare(context.Appointment.EndUTC, GetMeeting().EndTimeUtc) != 0 || context.Appointment.IsRecurring != GetMeeting().SaveForReUse;
	}

	private bool HasMeetingChanged()
	{
		// Compares the values that PushAll stored in the context, not the live appointment,
		// against the meeting, and is false for a deleted wrapper.
		return !IsDeleted() && (string.CompareOrdinal(context.GetSubject(), GetMeeting().Subject) != 0 || DateTime.Compare(context.GetStartUtc(), GetMeeting().StartTimeUtc) != 0 || DateTime.Compare(context.GetEndUtc(), GetMeeting().EndTimeUtc) != 0);
	}

	public void CopyFromAppointment()
	{
		// An empty subject gives the meeting the same looked-up string that FormatBody strips from
		// the meeting id.
		if (string.IsNullOrEmpty(context.Appointment.Subject))
		{
			GetMeeting().Subject = ResourceStrings.LookupString(1245483634);
		}
		else
		{
			// The scheduler's default subject, with another looked-up string removed and then
			// trimmed, is cut out of the appointment subject; if nothing but whitespace remains,
			// the fallback from the empty case is used.
			string defaultSubject = scheduler.GetText(BlizzTextResourceID.BlizzTextResourceIDMeetingDefaultSubject).Replace(ResourceStrings.LookupString(1245483849), string.Empty).Trim();
			string subject = context.Appointment.Subject.Replace(defaultSubject, string.Empty);
			GetMeeting().Subject = subject.Trim();
			if (string.IsNullOrEmpty(GetMeeting().Subject))
			{
				GetMeeting().Subject = ResourceStrings.LookupString(1245483634);
			}
		}
		GetMeeting().StartTimeUtc = context.Appointment.StartUTC;
		GetMeeting().EndTimeUtc = context.Appointment.EndUTC;
		// The appointment's recurrence is stored on the meeting as SaveForReUse, which
		// HasAppointmentChanged compares back.
		GetMeeting().SaveForReUse = context.Appointment.IsRecurring;
	}

	private void CopyToAppointment()
	{
		// An appointment with an empty subject keeps it empty, while its times are copied from the
		// meeting in every case.
		if (!string.IsNullOrEmpty(context.Appointment.Subject))
		{
			context.Appointment.Subject = GetMeeting().Subject;
		}
		context.Appointment.StartUTC = GetMeeting().StartTimeUtc;
		context.Appointment.EndUTC = GetMeeting().EndTimeUtc;
	}

	public void PushAll()
	{
		// Records the appointment's current values in the context as the baseline that
		// HasMeetingChanged compares with.
		context.SetSubject(context.Appointment.Subject);
		context.SetStartUtc(context.Appointment.StartUTC);
		context.SetEndUtc(context.Appointment.EndUTC);
		context.SetRecurring(context.Appointment.IsRecurring);
	}

	private void OnOpen(ref bool cancel)
	{
		Logger.Info(ResourceStrings.LookupString(1245483194));
	}

	private void OnWrite(ref bool cancel)
	{
		Logger.Info(ResourceStrings.LookupString(1245483078));
		bool aborted = false;
		try
		{
			// Deleted wrappers never push updates, even though HasAppointmentChanged would report
			// them as changed.
			if (!IsDeleted() && HasAppointmentChanged())
			{
				MeetingScheduler.UpdateMeeting(this);
			}
		}
		catch (MeetingNotFoundException)
		{
			// Setting cancel stops Outlook from saving, and DeleteAppointment may then mark this
			// wrapper deleted.
			cancel = true;
			DeleteAppointment();
		}
		catch (ScheduleException ex)
		{
			cancel = true;
			MessageBox.Show(Resources.GetString(ResourceStrings.LookupString(1245479210)), string.Empty, MessageBoxButtons.OK);
			Logger.Error(ResourceStrings.LookupString(1245483108), ex);
		}
		catch (COMException ex)
		{
			cancel = true;
			// Only this error code sets aborted, which logs at info level and suppresses the
			// closing message.
			aborted = ex.ErrorCode == -2147467260;
			if (aborted)
			{
				Logger.Info(ResourceStrings.LookupString(1245483068));
			}
			else
			{
				Logger.Error(ResourceStrings.LookupString(1245491169), ex);
			}
		}
		catch (System.Exception ex)
		{
			cancel = true;
			Logger.Error(ResourceStrings.LookupString(1245491098), ex);
		}
		// The closing message appears only when cancel is set, the wrapper is already marked
		// deleted (for example after the user agreed to delete the appointment) and the save was
		// not aborted.
		if (cancel && IsDeleted() && !aborted)
		{
			MessageBox.Show(Resources.GetString(ResourceStrings.LookupString(1245479048)), string.Empty, MessageBoxButtons.OK);
		}
	}
}
