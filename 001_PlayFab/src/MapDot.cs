using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using SmartLocalization;

/// <summary>
/// One node on the campaign map. Status is recomputed every physics step from the father's status,
/// so a chain of nodes unlocks in order.
/// </summary>
public class MapDot : MonoBehaviour
{

	public int idStoria = -1;
	public int idQuest = -1;        //id della quest
	public int idDot;               //id del pallino
	[HideInInspector]
	internal bool isRoot;
	public MapDot father;
	public MapDot child;
	[HideInInspector]
	public DateTime dateTime;
	public DotStatus status = DotStatus.NONE;
	public GameObject dotGraphicPrefab;
	internal StoryModePallinoPrefab dotGraphic;
	Transform target;
	internal QuestElement quest;
	internal bool isReady;




	/// <summary>
	/// NONE is the starting value; only a root node moves from NONE to UNLOCKED by itself.
	/// </summary>
	public enum DotStatus
	{
		NONE = 0,
		LOCKED,
		COMPLETED,
		UNLOCKED,
		WAITING
	};




	//***** in questa funzione istanzio grafica del dot e inserisco funzione callback per rapresentazione grafica aggiornata.

	internal virtual void OnEnable()
	{
		if(QuestManager.Instance == null)
		{
			return;
		}

		// Hides the button's own image at once; the instantiated graphic draws the node instead.
		this.gameObject.GetComponent<Image>().DOFade(0,0);

		// The label, the tap and the graphic are set once: OnEnable runs again each time the map shows.
		if(dotGraphic == null)
		{
		// Assumes that any child holds a TextMeshProUGUI; a child without one makes this line
		// throw.
		if(gameObject.transform.childCount > 0)
		{
		gameObject.GetComponentInChildren<TextMeshProUGUI>().enabled = false;
		}

		//inserisco l'azione al click.
		gameObject.GetComponent<Button>().onClick.AddListener(() =>
														{
															DotTapped();
														});

		//istanzio il pallino grafico....
		GameObject go = Instantiate(dotGraphicPrefab);
		go.transform.SetParent(this.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		dotGraphic = go.GetComponent<StoryModePallinoPrefab>();
		dotGraphic.controller = this;
		}

		//gestione di quest e storie..
		if(idQuest < 0 && idStoria < 0)
		{
			return;
		}


		// An id of 0 is neither quest nor story here, and isReady is still set below.
		if(idQuest > 0)
		{
			quest = QuestManager.Instance.GetQuestInfoById(idQuest);
			if(quest == null)
			{
				// A quest id that the manager cannot resolve returns before isReady is set, so the
				// node stays locked and is never re-evaluated.
				Deactive();
				return;
			}

			//imposto il pallino in base alla quest.

			if(quest.awardEarned == true)
			{
				SetCompleted();
			}
		}
		//gestione storia...
		else if(idStoria > 0)
		{
			int currentStory = QuestManager.Instance.GetStoryInfoById(idStoria);

			//se ho finito la storia sblocco il pallino...
			if(idStoria == currentStory)
			{
				SetCompleted();
			}
		}

		isReady = true;
	}


	void Deactive()
	{
		SetLocked();
	}





	//***** Inizializzazione grafica, se la quest possiede un padre il pallino sarà visibile solamente se lo stato del padre e' diverso da "LOCKED"

	internal virtual void FixedUpdate()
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

		// COMPLETED is final for this class; nothing below runs again once it is reached.
		if(status == DotStatus.COMPLETED)
		{
			return;
		}

		//controllo se sono il pallino iniziale..
		if(father == null)
		{
			isRoot = true;
			if(status == DotStatus.NONE)
			{
				SetUnlocked();
				ScrollLookAtMe();
			}
			return;
		}

		//a questo punto sono sicuro che ho un padre, in modo tale da poter effettuare questi controlli..
		father.child = this;               //ho un padre, di conseguenza sono sicuro di esistere, posso inserire la dipendenza inversa su parent

		//controllo il padre...
		if(father.status == DotStatus.LOCKED)
		{
			SetLocked();
			return;
		}
		// A father that is only unlocked still keeps this node locked; the father has to be
		// completed.
		if(father.status == DotStatus.UNLOCKED)
		{
			SetLocked();
			return;
		}
		if(father.status == DotStatus.COMPLETED)
		{
			SetUnlocked();
			// Only quest nodes whose father holds a completion time go through the countdown;
			// story nodes unlock at once.
			if(father.dateTime != default(DateTime) && idStoria < 0)		//se non ha la data vuol dire che non è una quest, quindi ricade nelle storie.
			{
				//se il minutaggio non è passato rendo acquisibile una quest senza metterla completata..
				SetWaiting();
			}
			return;
		}
	}


	internal void SetLocked()
	{
		status = DotStatus.LOCKED;
		dotGraphic.SetLocked();
	}

	internal void SetUnlocked()
	{
		// Scrolls only on the first unlock, so calling this every step does not restart the scroll
		// tween.
		if(status == DotStatus.NONE || status == DotStatus.LOCKED)
			ScrollLookAtMe();
		
		status = DotStatus.UNLOCKED;
		if(idStoria > 0)
			dotGraphic.SetUnlockedStory();
		else
			dotGraphic.SetUnlockedBattle();

		//se è una storia la completo appena la vedo con INGLESE/INDIA/SPAGNOLO
		if(idStoria > 0 && LanguageManager.Instance.CurrentlyLoadedCulture.languageCode != "it")
			DotTapped();
	}

	internal void SetCompleted()
	{
		status = DotStatus.COMPLETED;

		// An id of 0 counts as a story here, unlike the > 0 tests elsewhere.
		if(idStoria >= 0)
		{
			dotGraphic.SetCompletedStory();
		}
		else
		{
			dotGraphic.SetCompletedQuest();
			DateTime res;
			// A quest without a parseable date keeps the default dateTime, and its child then
			// skips the countdown.
			if(DateTime.TryParse(quest.data, out res))
			{
				dateTime = res;
			}
		}
	}



	//mostro il countdown...
	internal void SetWaiting()
	{
		
		//in questo caso ho superato il countdown, lo mostro...
		status = DotStatus.WAITING;
		dateTime = father.dateTime;
		// Example: father completed at 10:00 with hoursToFinish 24 gives a wait until 10:00 the
		// next day. The time is compared against UtcNow, so the stored dates are expected in UTC.
		DateTime under = dateTime.AddHours(QuestManager.Instance.hoursToFinish);

		// Once the time has passed, this falls through to unlocked; FixedUpdate runs it again on
		// the next step anyway.
		if(under > DateTime.UtcNow)
		{
			dateTime = under;
			dotGraphic.SetWaiting();
		}
		else
		{
			SetUnlocked();
		}
	}








	//***** Scrolle sul pallino attivo se e' l'unico in stato di inizializzazione

	internal virtual void ScrollLookAtMe()
	{
		ScrollRect scroll = FindObjectOfType<ScrollRect>();
		if(scroll != null)
		{
			//calcolo la posizione in cui si trova la mappa rispetto al dot
			Vector2 position = ((Vector2)scroll.transform.InverseTransformPoint(scroll.content.transform.position) - (Vector2)scroll.transform.InverseTransformPoint(transform.position));
			// Half the content size. Clamping to half of that again, a quarter of the content,
			// keeps the tween from moving the map too far.
			Vector2 size = new Vector2(scroll.content.sizeDelta.x/2, scroll.content.sizeDelta.y/2);

			if(position.x > size.x/2)
			{
				position.x = size.x/2;
			}
			if(position.x < (size.x/2)*-1)
			{
				position.x = (size.x/2)*-1;
			}
			if(position.y  <(size.y/2) * -1)
			{
				position.y = (size.y/2) * -1;
			}
			if(position.y > size.y/2)
			{
				position.y = size.y/2;
			}
			
			//faccio la trasformazione della scroll view
			scroll.content.DOAnchorPos(position, 0.5f).SetId("scrollAnchor").OnStart(delegate {scroll.enabled = false; }).OnComplete(() =>
				{
					scroll.enabled = true;
				});
		}
	}


	//funziona che gestisce il comportamento custom al click della dot.
	//per quelle di storia chiama la funziona che ti porta a quello stage
	//per quelle di quest ha bisogno del bottone qui sopra.

	public virtual void DotTapped()
	{
		// A quest that failed to resolve ignores taps.
		if(idQuest > 0 && quest == null)
		{
			return;
		}

		// A tap on a completed quest does nothing; a tap on a completed story replays it.
		if(status == DotStatus.COMPLETED)
		{
			if(idStoria > 0)
			{
				QuestManager.Instance.GoToStory(idStoria);
			}
				return;

		}
		
		if(status == DotStatus.WAITING && idQuest > 0)
		{
			QuestManager.Instance.ShowQuest(quest, dateTime.ToString());
			return;
		}
		if(status == DotStatus.LOCKED && idQuest > 0)
		{
			return;
		}

		// Reached only by non-locked, non-waiting states other than UNLOCKED, such as NONE, for
		// quests.
		if(status != DotStatus.UNLOCKED)
		{
			if(idQuest > 0)
			{			
				if(dateTime != default(DateTime))
				{
					QuestManager.Instance.ShowQuest(quest, dateTime.ToString());
				}else{
					QuestManager.Instance.ShowQuest(quest, string.Empty);
				}
			}	
			return;
		}







		//nel caso stessimo cliccando su una storia, la setto storia come COMPLETED e mando alla storia
		if(idStoria > 0)
		{
			QuestManager.Instance.GoToStory(idStoria);

			// The story is marked completed once it has been sent to.
			SetCompleted();
		}
		else if(quest != null)
		{
			// The quest's panel lists its matches; its Play starts the next one.
			QuestManager.Instance.ShowQuest(quest, string.Empty);
		}
	}


	void OnDrawGizmos()
	{
		//disegno i due gizmos necessari per l'editor
		if(idQuest > 0)
		{
			TextGizmo.Draw(transform.position, idQuest.ToString(), 20);
		}
		//disegno il colore del dot...

		if(father != null)
		{
			target = father.gameObject.transform;   //inserisco la variabile interna al parent corretto (final per vedere se esiste)
			if(target != null)
			{
				Gizmos.color = Color.blue;
				Gizmos.DrawLine(transform.position, target.position);
			}
		}
		else
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(transform.position, 0.5f);
		}

		// Ids above 1000 are named as side quests; this runs on every gizmo draw and renames the
		// object in the editor.
		if(idQuest == -1)
		{
			gameObject.name = "storia " + idStoria;
		}
		else if(idQuest > 1000)
		{
			gameObject.name = "side quest " + idQuest;
		}
		else
		{
			gameObject.name = "quest " + idQuest;
		}
	}
}
