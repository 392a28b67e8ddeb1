// The steps of a unit's turn, in order: PedinaCommon.DoAction advances with fase++.
public enum FasePedina
{
	MovimentoPreAttacco,
	Attacco,
	MovimentoPostAttacco,
	FineTurno
}
