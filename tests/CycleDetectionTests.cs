using Xunit;

// C3: the event continuity graph finds a cycle and accepts a chain.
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
}
