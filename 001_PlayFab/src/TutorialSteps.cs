// The steps of the new tutorial (TutorialManager_3), in the order it plays them; AnalyticsManager
// tracks them like the numbered steps of the first tutorial, so they count from 1.
public enum TutorialSteps
{
	Draw_Starter = 1,
	Drag_Pedine,
	Pedine_Roaming,
	Professor_Talk_1,
	Special,
	Magic_Cards,
	Sub_Heroism
}
