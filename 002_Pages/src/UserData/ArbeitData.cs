/*
 * Holds a player's side-job state decoded from web API replies: one ProgressData snapshot with its
 * tasks, and a table of projects keyed by converted id. The two reset overloads update different
 * parts in different ways. The progress reset rebuilds every task and derived flag from scratch.
 * The project reset patches the existing table entry by entry.
 */
namespace UserData
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public sealed class ArbeitData
	{
		public sealed class ProgressData
		{
			public bool IsWorking { get; private set; }

			public uint PrjId { get; private set; }

			public long EndAt { get; private set; }

			public bool IsEnableMidRwd { get; private set; }

			public bool IsEnableCompRwd { get; private set; }

			public Dictionary<long, TaskData> Tasks { get; private set; }

			public uint[] PooledUnitIds { get; private set; }
			
			public void update(WebApi.Decoder.CommonArbeitProgressType data)
			{
				// A project id is kept only while the status code is 1; any other status leaves 0.
				PrjId = (data.StatusCode == 1) ? StrId.cnv(data.ArbeitProjectId) : 0;
				IsEnableMidRwd = data.InterimInspectionStatusCode.Value == 1;
				IsEnableCompRwd = data.LastInspectionStatusCode.Value == 1;
				// Tasks are rebuilt on every update; Dictionary.Add throws if two tasks share a
				// work id.
				Tasks = new Dictionary<long, TaskData>();
				foreach (var t in data.Tasks)
				{
					var td = new TaskData(t);
					Tasks.Add(td.dataId, td);
				}
				PooledUnitIds = data.PooledUnitIds.Select(StrId.cnv).ToArray();
				// EndAt becomes the earliest end time among Ongoing tasks. For example, Ongoing
				// tasks ending at 500 and 300 plus a Ready task at 100 give 300. With no Ongoing
				// task it stays at long.MaxValue.
				EndAt = long.MaxValue;
				foreach (var t in this.Tasks)
				{
					if ((t.Value.Status == TaskData.StatusType.Ongoing))
					{
						EndAt = Math.Min(t.Value.EndAt, EndAt);
					}
				}
				// Working needs both status 1 and at least one Ongoing task, which shows up as
				// EndAt having moved off the long.MaxValue sentinel.
				IsWorking = ((data.StatusCode == 1) && (EndAt != long.MaxValue));
			}
		}

		public sealed class TaskData
		{
			public readonly long dataId;

			public readonly uint infoId;

			public uint[] AssignedUnitIds { get; private set; }

			public StatusType Status { get; private set; }

			public ResultType Result { get; private set; }
		
			public long Score { get; private set; }

			public long EndAt { get; private set; }

			public TaskData(WebApi.Decoder.CommonArbeitTaskType data)
			{
				infoId = StrId.cnv(data.ArbeitTaskId);
				dataId = (long)data.TaskWorkId;
				update(data);
			}
		
			public void update(WebApi.Decoder.CommonArbeitTaskType data)
			{
				AssignedUnitIds = data.AssignedUnitIds.Select(StrId.cnv).ToArray();
				// Codes map by position: 0 is Ready, 1 is Ongoing and 2 is Finished; any other
				// code gives an unnamed enum value.
				Status = (StatusType)data.StatusCode;
				Result = (ResultType)data.ResultCode;
				Score = data.Score;
				// A missing ready time becomes 0, which never counts as ongoing unless the status
				// says so.
				EndAt = data.TaskReadyAt ?? 0;
			}

			public enum StatusType
			{
				Ready,
				Ongoing,
				Finished
			}

			public enum ResultType
			{
				Failer,
				Good,
				VeryGood
			}
		}

		public ArbeitData() 
		{
			// Field initializers run before this body, so projects_ already exists when it is
			// wrapped.
			Projects = new Container.ReadOnlyDictionary<uint, Project>(projects_);
		}

		public Container.ReadOnlyDictionary<uint, Project> Projects { get; private set; }

		public void reset(WebApi.Decoder.CommonArbeitProgressType prg)
		{
			progressData.update(prg);
		}

		public void reset(IList<WebApi.Decoder.CommonArbeitProjectType> prjs)
		{
			// An amount of 0 drops the project. Otherwise the existing Project object is updated
			// in place, or a new one is added.
			foreach (var p in prjs)
			{
				var id = StrId.cnv(p.ArbeitProjectId);
				// Win仕様
				if (p.Amount == 0)
				{
					if (projects_.ContainsKey(id))
					{
						projects_.Remove(id);
					}
				}
				else
				{
					Project pj;
					if (projects_.TryGetValue(id, out pj))
					{
						pj.setAmount(p.Amount);
					}
					else
					{
						projects_.Add(id, new Project(p));
					}
				}
			}
		}

		public sealed class Project
		{
			public readonly uint id;
			public Project(WebApi.Decoder.CommonArbeitProjectType data)
			{
				id = StrId.cnv(data.ArbeitProjectId);
				this.Amount = data.Amount;
			}

			public long Amount { get; private set; }

			public void setAmount(long amount)
			{
				Amount = amount;
			}
		}
	
		public readonly ProgressData progressData = new ProgressData();
		private Dictionary<uint, Project> projects_ = new Dictionary<uint, Project>();
	}
}
