// Stand-in for the conferencing service's API (namespace Blizz), whose client and server can't
// be had here. An in-memory service: it schedules meetings under new ids, finds and removes them
// by id, and gives back the texts that its caller set. Only the members that the add-in calls.
using System;
using System.Collections.Generic;

namespace Blizz
{
	public enum BlizzTextResourceID
	{
		BlizzTextResourceIDMeetingURLPrefix,
		BlizzTextResourceIDMeetingDefaultSubject
	}

	public interface IBlizzScheduledMeeting2
	{
		bool IsAttached { get; }

		string Subject { get; set; }

		DateTime StartTimeUtc { get; set; }

		DateTime EndTimeUtc { get; set; }

		bool SaveForReUse { get; set; }

		string ConferenceData { get; }

		string CustomConferenceData { get; }
	}

	public interface IBlizzService
	{
		bool IsConnected { get; }

		/// <summary>
		/// Schedules a new meeting and returns its id.
		/// </summary>
		string ScheduleMeeting();

		/// <summary>
		/// The meeting with this id, or null when the service holds none.
		/// </summary>
		IBlizzScheduledMeeting2 FindMeeting(string meetingId);

		void RemoveMeeting(string meetingId);

		string GetText(BlizzTextResourceID id);
	}

	public sealed class BlizzService : IBlizzService
	{
		private sealed class Meeting : IBlizzScheduledMeeting2
		{
			public bool IsAttached { get; set; } = true;

			public string Subject { get; set; }

			public DateTime StartTimeUtc { get; set; }

			public DateTime EndTimeUtc { get; set; }

			public bool SaveForReUse { get; set; }

			public string ConferenceData { get; }

			public string CustomConferenceData { get; }
		}

		private readonly Dictionary<string, Meeting> meetings = new Dictionary<string, Meeting>();

		private readonly Dictionary<BlizzTextResourceID, string> texts = new Dictionary<BlizzTextResourceID, string>();

		private int lastId;

		/// <summary>
		/// An in-memory service is always reachable.
		/// </summary>
		public bool IsConnected => true;

		public string ScheduleMeeting()
		{
			string id = (++lastId).ToString();
			meetings.Add(id, new Meeting());
			return id;
		}

		public IBlizzScheduledMeeting2 FindMeeting(string meetingId)
		{
			Meeting meeting;
			return meetings.TryGetValue(meetingId, out meeting) ? meeting : null;
		}

		public void RemoveMeeting(string meetingId)
		{
			Meeting meeting;
			if (meetings.TryGetValue(meetingId, out meeting))
			{
				meeting.IsAttached = false;
				meetings.Remove(meetingId);
			}
		}

		public void SetText(BlizzTextResourceID id, string text)
		{
			texts[id] = text;
		}

		public string GetText(BlizzTextResourceID id)
		{
			string text;
			return texts.TryGetValue(id, out text) ? text : null;
		}
	}
}
