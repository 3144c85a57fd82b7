using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void J1_BootFillsTheStaticTablesAndTheSave()
	{
		Boot();
		Assert.NotEmpty(Global.foodielocation.weapons);
		Assert.Equal(5, Global.foodielocation.roles.Count);
		Assert.Equal(1, Global.savedata.account.role);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "SaveData.db")));
	}
}
