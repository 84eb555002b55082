using UnityEngine;
using Xunit;

public class GameTests {
	[Fact]
	public void OctopusFallsAtItsSpeed(){
		Engine.Boot(level => new GameObject("Octopus").AddComponent("FallingMovement"), "test");
		FallingMovement fall = (FallingMovement)GameObject.Find("Octopus").GetComponent("FallingMovement");
		fall.speedScale = 2;
		for(int i = 0; i < 10; i++){
			Engine.Frame(0.1f);
		}
		Assert.Equal(-4f, GameObject.Find("Octopus").transform.position.y, 3);
	}
}
