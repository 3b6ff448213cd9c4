/*
 * Checks that a new GameManager starts a game with only the first shop unlocked and no money, and
 * that saved money survives an engine reset.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void NewGameIsSavedAndReadBack()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;

        new GameObject("GameManager").AddComponent<GameManager>();
        Assert.Equal(new[] { true, false, false }, GameManager.activeGameData.shopLock);
        Assert.Equal(0, GameManager.activeGameData.money);

        GameManager.activeGameData.money = 250;
        GameManager.Save();
        EngineLoop.Reset();
        // Clearing the static data means the checks below see only what the new manager loads
        // back.
        GameManager.activeGameData = null;
        new GameObject("GameManager").AddComponent<GameManager>();

        Assert.Equal(250, GameManager.activeGameData.money);
        Assert.True(GameManager.activeGameData.shopLock[0]);
    }
}
