// The match phase. prematch is the default; the value is sent as an int between the players (NetworkPlayer).
public enum Fase
{
	prematch,
	posizionamentoSx,
	azioneSx,
	posizionamentoDx,
	azioneDx,
	sync
}
