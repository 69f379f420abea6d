using Blizz;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

public class MeetingWrapperTests
{
	private sealed class Meeting : IBlizzScheduledMeeting2
	{
		/// <summary>
		/// Zero means IsAttached returns true; any other value is thrown as the COMException's
		/// error code.
		/// </summary>
		public int Error;

		public bool IsAttached
		{
			get
			{
				if (Error != 0)
				{
					throw new COMException(null, Error);
				}
				return true;
			}
		}

		public string Subject { get; set; }

		public DateTime StartTimeUtc { get; set; }

		public DateTime EndTimeUtc { get; set; }

		public bool SaveForReUse { get; set; }

		public string ConferenceData { get; }

		public string CustomConferenceData { get; }
	}

	/// <summary>
	/// A service whose FindMeeting gives Meeting, or throws a COM error with the code in Error.
	/// </summary>
	private sealed class Service : IBlizzService
	{
		/// <summary>
		/// Public so a test can swap in a fresh meeting, or null, between calls to GetMeeting.
		/// </summary>
		public IBlizzScheduledMeeting2 Meeting = new Meeting();

		public int Error;

		public readonly List<string> Finds = new List<string>();

		private int scheduled;

		public bool IsConnected => true;

		public string ScheduleMeeting() => "m" + ++scheduled;

		public IBlizzScheduledMeeting2 FindMeeting(string meetingId)
		{
			// Each id is recorded before Error is checked, so failed lookups are counted too.
			Finds.Add(meetingId);
			if (Error != 0)
			{
				throw new COMException(null, Error);
			}
			return Meeting;
		}

		public void RemoveMeeting(string meetingId)
		{
		}

		public string GetText(BlizzTextResourceID id) => null;
	}

	/// <summary>
	/// As MeetingWrapper.Register makes it.
	/// </summary>
	private static MeetingWrapper Wrap(IBlizzService service, AppointmentItem appointment = null)
	{
		return new MeetingWrapper(appointment ?? new AppointmentItem(), new MeetingScheduler(service));
	}

	[Fact]
	public void StartHandsAppointmentsToRegisterWhichStopsAtTheHiddenStrings()
	{
		AddIn addIn = new AddIn();
		addIn.Startup(new BlizzService());
		// The test expects the load to end in a NullReferenceException whose stack trace passes
		// through both named methods.
		Exception ex = Assert.Throws<NullReferenceException>(() => addIn.ItemLoad(new AppointmentItem()));
		Assert.Contains("MeetingWrapper.Register", ex.StackTrace);
		Assert.Contains("ResourceStrings.LookupString", ex.StackTrace);
	}

	[Fact]
	public void GetMeetingSchedulesAMeetingOnTheServiceAndKeepsIt()
	{
		MeetingWrapper wrapper = Wrap(new BlizzService());
		IBlizzScheduledMeeting2 meeting = wrapper.GetMeeting();
		Assert.True(meeting.IsAttached);
		Assert.Same(meeting, wrapper.GetMeeting());
	}

	[Fact]
	public void GetMeetingFindsAgainUnderTheSameIdWhenIsAttachedFailsWithServerUnavailable()
	{
		Service service = new Service();
		MeetingWrapper wrapper = Wrap(service);
		((Meeting)wrapper.GetMeeting()).Error = -2147023174;
		service.Meeting = new Meeting();
		Assert.Same(service.Meeting, wrapper.GetMeeting());
		Assert.Equal(new[] { "m1", "m1" }, service.Finds);
	}

	[Fact]
	public void GetMeetingThrowsMeetingNotFoundWhenTheServiceHoldsNone()
	{
		Service service = new Service { Meeting = null };
		Assert.Throws<MeetingNotFoundException>(() => Wrap(service).GetMeeting());
	}

	[Theory]
	[InlineData(-2147023174, 2, -2147467259)]
	[InlineData(-2147467260, 1, -2147467260)]
	public void GetMeetingTriesTwiceOnComErrorsButRethrowsAbortAtOnce(int error, int finds, int thrown)
	{
		// In the first row the error is retried once and a different code comes out. In the second
		// row the code is rethrown after one lookup.
		Service service = new Service { Error = error };
		COMException ex = Assert.Throws<COMException>(() => Wrap(service).GetMeeting());
		Assert.Equal(thrown, ex.ErrorCode);
		Assert.Equal(finds, service.Finds.Count);
	}

	[Fact]
	public void PushAllKeepsTheAppointmentsValuesInItsContext()
	{
		DateTime start = new DateTime(2027, 1, 4, 9, 0, 0, DateTimeKind.Utc);
		AppointmentItem appointment = new AppointmentItem { Subject = "Planning", StartUTC = start, EndUTC = start.AddHours(1) };
		MeetingWrapper wrapper = Wrap(new Service(), appointment);
		wrapper.PushAll();
		// Reads the private field named context by reflection, so renaming that field breaks this
		// test.
		AppointmentContext context = (AppointmentContext)typeof(MeetingWrapper).GetField("context", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wrapper);
		Assert.Equal("Planning", context.GetSubject());
		Assert.Equal(start, context.GetStartUtc());
		Assert.Equal(start.AddHours(1), context.GetEndUtc());
	}
}
