/*
 * Builds the rows a super-technique popup shows for a piece, from its breed, its current attack or
 * life, and the multipliers in parametriSuperTecnica. Two public entry points switch on pi.breed
 * and hand off to one private builder per technique. GetSuperPowerInfo picks the short builders
 * and GetSuperPowerInfoLong the long ones. The long builders mostly fill the third argument with a
 * localized label, and some of them add, drop or change rows. Each builder allocates a fresh list,
 * rounds any computed number up with Mathf.CeilToInt, appends one SuperTecnicaInfo per row, and
 * adds a targetNumber row. The class keeps no state between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

/// <summary>
/// Has no fields and every member is static, so callers use it without creating an instance.
/// </summary>
public class SuperPowerData 
{
	/// <summary>
	/// Returns the short rows for pi's breed. pi must not be null, because pi.breed is read first.
	/// DARKELF and DRAGOON share the Impalator builder. A breed with no case gets an empty list
	/// rather than null, so callers can iterate the result without a check.
	/// </summary>
	public static List<SuperTecnicaInfo> GetSuperPowerInfo(PedinaInfo pi)
	{
		switch(pi.breed){
		case Breed.AYA:
			return GetQuetzalcoatlInfo(pi);
		case Breed.BULLET:
			return GetDroneInfo(pi);
		case Breed.DAIPAN:
			return GetBoneCoverInfo(pi);
		case Breed.DARKELF:
			return GetImpalatorInfo(pi);
		case Breed.DENEB:
			return GetMissileInfo(pi);
		case Breed.DOMINATORE:
			return GetExplosionInfo(pi);
		case Breed.DRAGOON:
			return GetImpalatorInfo(pi);
		case Breed.FAMILIAR:
			return GetShieldInfo(pi);
		case Breed.GOBLIN:
			return GetKnifeThrowInfo(pi);
		case Breed.GOLEM:
			return GetEarthQuakeInfo(pi);
		case Breed.MOLOK:
			return GetCounterInfo(pi);
		case Breed.ONI:
			return GetRageInfo(pi);
		case Breed.ONRYO:
			return GetAreaHealInfo(pi);
		case Breed.RAVEN:
			return GetThundariaInfo(pi);
		case Breed.SEEPIT:
			return GetStrongWindInfo(pi);
		case Breed.SEISHIN:
			return GetReviveInfo(pi);
		case Breed.WHISPER:
			return GetCureBlastInfo(pi);
		default:
			return new List<SuperTecnicaInfo>();

		}
	}
	
	
	/// <summary>
	/// Long counterpart of GetSuperPowerInfo with the same breed-to-builder mapping. When a breed
	/// is added, keep the two switches in step: a breed missing from only one switch falls to that
	/// switch's default and yields an empty list there alone.
	/// </summary>
	public static List<SuperTecnicaInfo> GetSuperPowerInfoLong(PedinaInfo pi)
	{
		switch(pi.breed){
		case Breed.AYA:
			return GetQuetzalcoatlInfoLong(pi);
		case Breed.BULLET:
			return GetDroneInfoLong(pi);
		case Breed.DAIPAN:
			return GetBoneCoverInfoLong(pi);
		case Breed.DARKELF:
			return GetImpalatorInfoLong(pi);
		case Breed.DENEB:
			return GetMissileInfoLong(pi);
		case Breed.DOMINATORE:
			return GetExplosionInfoLong(pi);
		case Breed.DRAGOON:
			return GetImpalatorInfoLong(pi);
		case Breed.FAMILIAR:
			return GetShieldInfoLong(pi);
		case Breed.GOBLIN:
			return GetKnifeThrowInfoLong(pi);
		case Breed.GOLEM:
			return GetEarthQuakeInfoLong(pi);
		case Breed.MOLOK:
			return GetCounterInfoLong(pi);
		case Breed.ONI:
			return GetRageInfoLong(pi);
		case Breed.ONRYO:
			return GetAreaHealInfoLong(pi);
		case Breed.RAVEN:
			return GetThundariaInfoLong(pi);
		case Breed.SEEPIT:
			return GetStrongWindInfoLong(pi);
		case Breed.SEISHIN:
			return GetReviveInfoLong(pi);
		case Breed.WHISPER:
			return GetCureBlastInfoLong(pi);
		default:
			return new List<SuperTecnicaInfo>();
			
		}
	}

	/// <summary>
	/// Area damage is attack times parameter 0, rounded up. With attack 25 and parameter 0.5, the
	/// product 12.5 shows as 13. The target count is a fixed 9, not computed from any stat.
	/// </summary>
	static List<SuperTecnicaInfo> GetExplosionInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		// CeilToInt rounds up, so any positive fraction shows one higher than truncation would. A
		// negative product moves toward zero, so -2.5 becomes -2.
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		// The value is passed as text, which lets other rows put localized words in the same slot
		// instead of a number.
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 9.ToString(), string.Empty));
		return list;
	}

	/// <summary>
	/// Both numbers scale attack: parameter 0 gives the area damage and parameter 1 the attack
	/// buff, so parametriSuperTecnica needs entries at indexes 0 and 1 for this breed. Attack 10
	/// with parameters 1.5 and 0.25 gives damage 15 and buff 3, since 2.5 rounds up.
	/// </summary>
	static List<SuperTecnicaInfo> GetQuetzalcoatlInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		int buff = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[1]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), string.Empty));
		// The target slot holds localized text here, not a count, so code reading this row cannot
		// assume a numeric value.
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.attackBuff, buff.ToString(), string.Empty));
		return list;
	}

	/// <summary>
	/// Computes the same two attack-based numbers as the Quetzalcoatl builder, but shows them as
	/// single-target damage on exactly 1 target plus a buff.
	/// </summary>
	static List<SuperTecnicaInfo> GetDroneInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		int buff = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[1]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.singleDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.attackBuff, buff.ToString(), string.Empty));
		return list;
	}

	/// <summary>
	/// Computes no number, so neither the piece's stats nor parametriSuperTecnica are read. The
	/// absorb row carries an empty value and an empty label.
	/// </summary>
	static List<SuperTecnicaInfo> GetBoneCoverInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();		
		list.Add(new SuperTecnicaInfo(GameUtility.color.absorb, string.Empty, string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_TUTTI_ALLEATI"), string.Empty)); // Tutti gli Alleati
		return list;
	}

	static List<SuperTecnicaInfo> GetDoubleStrikeInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		return list;
	}

	/// <summary>
	/// Produces the same rows as the short Thundaria builder: area damage from parameter 0 and the
	/// localized all-targets text.
	/// </summary>
	static List<SuperTecnicaInfo> GetMissileInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		return list;
	}

	/// <summary>
	/// Unlike most short builders, this one already labels the damage row, and it uses the in-row
	/// key for the target text. Both DARKELF and DRAGOON reach it.
	/// </summary>
	static List<SuperTecnicaInfo> GetImpalatorInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DANNI_AREA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_IN_RIGA"), string.Empty));
		return list;
	}

	/// <summary>
	/// Produces fixed rows, an empty absorb row and a single target, so nothing here depends on pi.
	/// </summary>
	static List<SuperTecnicaInfo> GetShieldInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.absorb, string.Empty, string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), string.Empty));
		return list;
	}

	/// <summary>
	/// Shows single-target damage from parameter 0 on 1 target. Attack 7 with parameter 1.5 gives
	/// 10.5, shown as 11.
	/// </summary>
	static List<SuperTecnicaInfo> GetKnifeThrowInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.singleDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), string.Empty));
		return list;
	}

	/// <summary>
	/// Labels area damage the same way the Impalator builder does, but uses the whole-row key for
	/// the target text.
	/// </summary>
	static List<SuperTecnicaInfo> GetEarthQuakeInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DANNI_AREA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_TUTTA_RIGA"), string.Empty));
		return list;
	}

	/// <summary>
	/// The damage value is the current attack as it stands, with no multiplier and no rounding, so
	/// parametriSuperTecnica is not read here.
	/// </summary>
	static List<SuperTecnicaInfo> GetCounterInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.singleDamage, pi.currentAttackPoint.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.absorb, string.Empty, string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), string.Empty));
		return list;
	}

	/// <summary>
	/// The first parameter is applied to attack and the second to life: the attack-based value goes
	/// in the attack-buff row and the life-based value in the HP-debuff row. Attack 20, life 40 and
	/// parameters 0.5 and 0.25 show buff 10 and debuff 10.
	/// </summary>
	static List<SuperTecnicaInfo> GetRageInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int buff = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		int debuff = Mathf.CeilToInt(pi.currentLifePoint * pi.parametriSuperTecnica[1]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.attackBuff, buff.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.hpDebuff, debuff.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), string.Empty));
		return list;
	}

	/// <summary>
	/// The heal amount scales current life, not attack. Life 30 with parameter 0.25 gives 7.5,
	/// shown as 8.
	/// </summary>
	static List<SuperTecnicaInfo> GetAreaHealInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentLifePoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.cross, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		return list;
	}

	/// <summary>
	/// Builds exactly the rows AreaHeal's short form builds, so if the heal display changes, both
	/// builders must be edited.
	/// </summary>
	static List<SuperTecnicaInfo> GetCureBlastInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentLifePoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.cross, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		return list;
	}
	
	static List<SuperTecnicaInfo> GetThundariaInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		return list;
	}

	/// <summary>
	/// The immobilize value and the target count are both the fixed text 1. The long form adds a
	/// knock-back row and targets the whole row instead.
	/// </summary>
	static List<SuperTecnicaInfo> GetStrongWindInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.immobilize, 1.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), string.Empty));
		return list;
	}
	
	/// <summary>
	/// Returns a single row, the localized ally-target text. The long form adds a revive row before
	/// it.
	/// </summary>
	static List<SuperTecnicaInfo> GetReviveInfo(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALLY"), string.Empty));
		return list;
	}

	
	
	/// <summary>
	/// Computes the same number as the short form and adds area-damage and targets labels. The
	/// target count stays the fixed 9.
	/// </summary>
	static List<SuperTecnicaInfo> GetExplosionInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DANNI_AREA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 9.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_BERSAGLI")));
		return list;
	}
	
	/// <summary>
	/// Computes the same damage and buff numbers as the short form. The damage and buff rows gain
	/// labels, and the target text switches to the all-targets key.
	/// </summary>
	static List<SuperTecnicaInfo> GetQuetzalcoatlInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		int buff = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[1]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DANNI_AREA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_TUTTI_BERSAGLI"), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.attackBuff, buff.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_AUMENTA_ATTACCO")));
		return list;
	}
	
	/// <summary>
	/// Adds a fourth absorb row that the short form lacks; its value slot holds localized text
	/// rather than a number. The target row labels its 1 as a random target.
	/// </summary>
	static List<SuperTecnicaInfo> GetDroneInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		int buff = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[1]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.singleDamage, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DANNO_SINGOLO")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_BERSAGLIO_CASUALE")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.attackBuff, buff.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_AUMENTA_ATTACCO")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.absorb, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_ASSORBE_COLPO"), string.Empty));
		return list;
	}
	
	/// <summary>
	/// Uses the all key for the target text, whereas the short form uses the all-allies key.
	/// </summary>
	static List<SuperTecnicaInfo> GetBoneCoverInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.absorb, string.Empty, string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		return list;
	}
	
	static List<SuperTecnicaInfo> GetDoubleStrikeInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		return list;
	}
	
	/// <summary>
	/// Targets the whole-row key, while the short form shows the all-targets text. The damage
	/// number is unchanged.
	/// </summary>
	static List<SuperTecnicaInfo> GetMissileInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DANNI_AREA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_TUTTA_RIGA"), string.Empty));
		return list;
	}
	
	/// <summary>
	/// Leaves the damage row unlabelled and uses the all key for targets, whereas the short form
	/// labels damage and uses the in-row key. Both DARKELF and DRAGOON reach it.
	/// </summary>
	static List<SuperTecnicaInfo> GetImpalatorInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ALL"), string.Empty));
		return list;
	}
	
	/// <summary>
	/// The absorb row's value slot holds localized text rather than a number, and the single target
	/// is labelled with the piece key.
	/// </summary>
	static List<SuperTecnicaInfo> GetShieldInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.absorb, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_ASSORBE_COLPO"), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_PEDINA")));
		return list;
	}
	
	/// <summary>
	/// Computes the same number as the short form, labelled as single damage on one random target.
	/// </summary>
	static List<SuperTecnicaInfo> GetKnifeThrowInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.singleDamage, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DANNO_SINGOLO")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_BERSAGLIO_CASUALE")));
		return list;
	}
	
	/// <summary>
	/// Leaves damage unlabelled and uses the row key, while the short form labels damage and uses
	/// the whole-row key.
	/// </summary>
	static List<SuperTecnicaInfo> GetEarthQuakeInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("MATCH_POPUP_PEDINA_SUMERMOSSA_ROW"), string.Empty));
		return list;
	}
	
	/// <summary>
	/// Has a different structure from the short form. There is no damage row; the unrounded current
	/// attack moves into the absorb row's value. The target count is 2 instead of 1, labelled with
	/// the piece-summoner key.
	/// </summary>
	static List<SuperTecnicaInfo> GetCounterInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.absorb, pi.currentAttackPoint.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_ASSORBE_COLPO")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 2.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_PEDINA_SUMMONER")));
		return list;
	}
	
	/// <summary>
	/// Same pairing as the short Rage form: the attack-based value goes in the attack-buff row.
	/// </summary>
	static List<SuperTecnicaInfo> GetRageInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int buff = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		int debuff = Mathf.CeilToInt(pi.currentLifePoint * pi.parametriSuperTecnica[1]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.attackBuff, buff.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_AUMENTA_ATTACCO")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.hpDebuff, debuff.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DIMINUISCE_VITA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_PEDINA")));
		return list;
	}
	
	/// <summary>
	/// Shows the same life-based heal as the short form, labelled as a cure, with the all-allies
	/// key as target.
	/// </summary>
	static List<SuperTecnicaInfo> GetAreaHealInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentLifePoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.cross, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_CURA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_TUTTI_ALLEATI"), string.Empty));
		return list;
	}
	
	/// <summary>
	/// Builds exactly the rows AreaHealLong builds.
	/// </summary>
	static List<SuperTecnicaInfo> GetCureBlastInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		int val = Mathf.CeilToInt(pi.currentLifePoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.cross, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_CURA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_TUTTI_ALLEATI"), string.Empty));
		return list;
	}
	
	static List<SuperTecnicaInfo> GetThundariaInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		// Shows labelled area damage with the all-targets key, the same target text
		// QuetzalcoatlInfoLong uses.
		int val = Mathf.CeilToInt(pi.currentAttackPoint * pi.parametriSuperTecnica[0]);
		list.Add(new SuperTecnicaInfo(GameUtility.color.areaDamage, val.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_DANNI_AREA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_TUTTI_BERSAGLI"), string.Empty));
		return list;
	}

	/// <summary>
	/// Builds three rows: immobilize and knock-back, each with a fixed 1, then the whole-row target
	/// text. No stat or parameter is read.
	/// </summary>
	static List<SuperTecnicaInfo> GetStrongWindInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.immobilize, 1.ToString(), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.knockBack, 1.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_INDIETREGGIA")));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_TUTTA_RIGA"), string.Empty));
		return list;
	}

	/// <summary>
	/// The revive row carries localized text in its value slot. The target is a single ally, given
	/// as 1 with a label.
	/// </summary>
	static List<SuperTecnicaInfo> GetReviveInfoLong(PedinaInfo pi)
	{
		List<SuperTecnicaInfo> list = new List<SuperTecnicaInfo>();
		list.Add(new SuperTecnicaInfo(GameUtility.color.revive, LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_PEDINA_RESUSCITA"), string.Empty));
		list.Add(new SuperTecnicaInfo(GameUtility.color.targetNumber, 1.ToString(), LanguageManager.Instance.GetTextValue("POPUP_LABEL_ST_UN_ALLEATO")));
		return list;
	}

}
