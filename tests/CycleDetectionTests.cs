/*
 * Checks cycle detection in two ways: directly on an EventsGraph of three nodes, and through a
 * mod's validation. A chain 0→1→2 is not a cycle, and adding 2→0 closes one. In the mod, Prank
 * leads to Party only on its second outcome and Party continues back to Prank. Validation must
 * still report CyclicErrors.
 */
using UnityEngine;
using Xunit;

// C3: the event continuity graph finds a cycle and accepts a chain; a mod's events loop through any outcome.
public class CycleDetectionTests
{
	[Fact]
	public void ContinuityCycleIsFoundAndChainIsNot()
	{
		EventsGraph tChain		= new EventsGraph(3);
		tChain.AddDependency(0, 1);
		tChain.AddDependency(1, 2);
		Assert.False(tChain.IsCyclic());

		EventsGraph tCycle		= new EventsGraph(3);
		tCycle.AddDependency(0, 1);
		tCycle.AddDependency(1, 2);
		tCycle.AddDependency(2, 0);
		Assert.True(tCycle.IsCyclic());
	}

	[Fact]
	public void LoopThroughASecondOutcomeIsACycle()
	{
		TestSupport.NewEngine();
		ModToolSupport.Managers();
		ModController tMod		= ModController.instance;
		tMod.Load(9, "Loops");
		EventEditor tEditor		= new GameObject("Editor").AddComponent<EventEditor>();
		tEditor.AddNewEvent("Prank");
		tEditor.AddNewEvent("Detention");
		tEditor.AddNewEvent("Party");
		tMod.GetEvent("Prank").SetContinuityOption1Success("Detention");
		tMod.GetEvent("Prank").SetContinuityOption2Success("Party");
		tMod.GetEvent("Party").SetContinuities("Prank");
		Assert.Contains(ErrorType.CyclicErrors, tMod.Validate().ConvertAll(x => x.code));
		tMod.Unload();
	}
}
