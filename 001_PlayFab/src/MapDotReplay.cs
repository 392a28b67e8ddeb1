using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using SmartLocalization;

/// <summary>
/// Replayable side-quest node. Completion restarts its countdown from hoursToFinishSide instead of
/// ending the node, and it never scrolls the map.
/// </summary>
public class MapDotReplay : MapDot
{
	internal override void ScrollLookAtMe()
	{
		//non voglio che faccia lo scroll...
	}



	internal override void OnEnable()
	{
		base.OnEnable();

		if(quest != null)
		{
			if(quest.data != null)
			{
				// Skips dates saved from a default DateTime, since those would look already
				// expired.
				if(quest.data != new DateTime().ToString())
				{
					DateTime res;
					if(DateTime.TryParse(quest.data, out res))
					{
						dateTime = res.AddHours(QuestManager.Instance.hoursToFinishSide);
					}
				}
			}
		}
	}

	internal override void FixedUpdate()
	{
		if(QuestManager.Instance == null)
		{
			return;
		}

		if(!isReady)
		{
			return;
		}

		if(idQuest < 0 && idStoria < 0)
		{
			return;
		}

		// Completed is only passed through: the node turns unlocked and then starts or continues
		// its countdown.
		if(status == DotStatus.COMPLETED)
		{
			SetUnlocked();
			// With no date, a new one is written through the manager and the countdown starts from
			// now.
			if(dateTime == default(DateTime))
			{
				QuestManager.Instance.SetDateForQuest(idQuest);
				dateTime = DateTime.UtcNow.AddHours(QuestManager.Instance.hoursToFinishSide);
			}else{
				SetWaiting();
			}
		}
		else if(status == DotStatus.UNLOCKED)
		{
			SetWaiting();
			// An earned award is reset so the quest can be replayed; this runs while the node is
			// already in the waiting path.
			if(this.quest.awardEarned == true)
			{
				this.quest = QuestManager.Instance.ResetQuest(this.quest);
			}
		}
		else 
		{
			if(father == null)
			{
				Debug.LogError("non è stato collegato un padre per la quest " + idQuest);
				return;
			}

			//controllo il padre...
			if(father.status == DotStatus.LOCKED)
			{
				SetLocked();
				return;
			}
			//controllo il padre...
			if(father.status == DotStatus.UNLOCKED)
			{
				SetLocked();
				return;
			}
			if(father.status == DotStatus.COMPLETED)
			{
				SetUnlocked();	

				//se non ho una data da far scorrere è una quest morta, lo faccio ripartire da giorno e ora attuali
				if(dateTime == default(DateTime))
				{
					QuestManager.Instance.SetDateForQuest(idQuest);
					dateTime = DateTime.UtcNow.AddHours(QuestManager.Instance.hoursToFinishSide);
				}else{
					SetWaiting();
				}
				return;
			}
		}
	}


	/// <summary>
	/// This hides the base SetWaiting rather than overriding it. Here dateTime already holds the
	/// deadline, so it is not derived from the father.
	/// </summary>
	void SetWaiting()
	{
		//in questo caso ho superato il countdown, lo mostro...
		status = DotStatus.WAITING;

		if(dateTime > DateTime.UtcNow)
		{
			dotGraphic.SetWaiting();
		}
		else
		{
			SetUnlocked();
		}
	}
}
