/*
 * Checks that starting the game opens the home page, copies the saved sound, joystick and moto
 * settings into Common, and lets Escape show the quit dialog.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void HomePageRegistersItsBackKeyAndReadsTheSavedSettings()
        {
            // The settings are saved before Start because the asserts below check that Start reads
            // them. The two flags are stored as strings and read back as booleans.
            GameStatus.SetSoundStatus("False");
            GameStatus.SetJoystickStatus("True");
            GameStatus.SetCurrentMoto(2);
            Start();

            Assert.Equal("HomePage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Contains(BackKeyManager.Init.Stack, d => d.Key == "HomePageUI");
            Assert.False(Common.isSound);
            Assert.True(Common.isJoystick);
            Assert.Equal(2, Common.currentMoto);

            Do("key Escape");
            Assert.True(Shown("UI Root/Quit"));
        }
    }
}
