using System;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest {
	[Fact]
	public void ResetCheck() {
		Status.hp = 3;
		Fresh();
		Assert.Equal(34, Status.hp);
	}
}
