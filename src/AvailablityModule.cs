using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The points of interest's availability, by node id, then date (yyyy-MM-dd).
/// </summary>
public class AvailablityModule
{
	public enum Status
	{
		Open,
		Close,
		Unknown
	}

	public class AvailableInfos
	{
		public Dictionary<string, Status> statusByDate = new Dictionary<string, Status>();
	}

	readonly Dictionary<string, AvailableInfos> infosById = new Dictionary<string, AvailableInfos>();

	// pData: { "node id": { "yyyy-MM-dd": "Open", "Close" or "Unknown" } }
	public AvailablityModule(JSONNode pData)
	{
		foreach (string id in pData.Keys)
		{
			AvailableInfos infos = new AvailableInfos();
			foreach (string day in pData[id].Keys)
				infos.statusByDate[day] = Enum.Parse<Status>((string)pData[id][day]);
			infosById[id] = infos;
		}
	}

	// The node's availability, or null when it has none.
	public AvailableInfos GetAvailablity(DataNode pNode)
	{
		AvailableInfos infos;
		return pNode != null && infosById.TryGetValue(pNode.Id, out infos) ? infos : null;
	}

	public bool FatherHaveAvailbity(DataNode pNode)
	{
		return GetAvailablity(pNode.Father) != null;
	}
}
