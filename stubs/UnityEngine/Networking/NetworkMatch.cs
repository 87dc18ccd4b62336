// Stand-in for UNet's matchmaker (UnityEngine.Networking.Match and .Types): the matches are those
// created in this process, kept in one list that every NetworkMatch lists, joins, changes and
// destroys; each answer goes to the caller's callback before the call returns.
using System.Collections.Generic;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
	public enum NetworkID : ulong { }
}

namespace UnityEngine.Networking.NetworkSystem
{
	// The code imports this namespace of system messages and uses none of them; this keeps the
	// namespace in the assembly.
	internal static class SystemMessages { }
}

namespace UnityEngine.Networking.Match
{
	public delegate void BasicResponseDelegate(bool success, string extendedInfo);
	public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

	public class MatchInfo
	{
		public string address;
		public NetworkID networkId;
	}

	public class MatchInfoSnapshot
	{
		public string name;
		public NetworkID networkId;
	}

	public class NetworkMatch
	{
		private class Match
		{
			public NetworkID mId;
			public string mName;
			public bool mIsListed;
		}

		private static readonly List<Match> mMatches = new List<Match>();
		private static ulong mLastId;

		public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
		{
			Match tMatch = new Match { mId = (NetworkID)(++mLastId), mName = matchName, mIsListed = matchAdvertise };
			mMatches.Add(tMatch);
			callback(true, string.Empty, new MatchInfo { address = "localhost", networkId = tMatch.mId });
		}

		/// <summary>
		/// Lists the listed matches whose name contains the filter, one page of them.
		/// </summary>
		public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults, int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
		{
			List<MatchInfoSnapshot> tFound = new List<MatchInfoSnapshot>();
			foreach (Match tMatch in mMatches)
			{
				if (tMatch.mIsListed && tMatch.mName.Contains(matchNameFilter ?? string.Empty))
				{
					tFound.Add(new MatchInfoSnapshot { name = tMatch.mName, networkId = tMatch.mId });
				}
			}
			int tStart = System.Math.Min(startPageNumber * resultPageSize, tFound.Count);
			callback(true, string.Empty, tFound.GetRange(tStart, System.Math.Min(resultPageSize, tFound.Count - tStart)));
		}

		public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
		{
			Match tMatch = mMatches.Find(aMatch => aMatch.mId == netId);
			if (tMatch == null)
			{
				callback(false, "No match with id " + (ulong)netId, null);
				return;
			}
			callback(true, string.Empty, new MatchInfo { address = "localhost", networkId = tMatch.mId });
		}

		public void SetMatchAttributes(NetworkID networkId, bool isListed, int requestDomain, BasicResponseDelegate callback)
		{
			Match tMatch = mMatches.Find(aMatch => aMatch.mId == networkId);
			if (tMatch != null)
			{
				tMatch.mIsListed = isListed;
			}
			callback(tMatch != null, tMatch != null ? string.Empty : "No match with id " + (ulong)networkId);
		}

		public void DestroyMatch(NetworkID netId, int requestDomain, BasicResponseDelegate callback)
		{
			int tRemoved = mMatches.RemoveAll(aMatch => aMatch.mId == netId);
			callback(tRemoved > 0, tRemoved > 0 ? string.Empty : "No match with id " + (ulong)netId);
		}
	}
}
