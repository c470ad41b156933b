/*
 * Shows a full-screen credits image and sets EndGame once a gamepad's A button is pressed and then
 * released. Update polls the two assigned controllers each frame, using a latch to pair a press
 * with its later release. resetState clears the flag and the latch so the screen can be shown
 * again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;


namespace Deception
{
    public class CreditState
    {
        bool endGame;
        public bool EndGame
        {
            get { return endGame; }
            set { endGame = value; }
        }

        /// <summary>
        /// Set when player one's press starts, and cleared when the press ends or player two
        /// presses. This makes holding A count as one press, and a release with no press before it
        /// does nothing.
        /// </summary>
        bool buttonALatch = false;

        bool playerTwoAIFlag;
        public bool IsPlayerTwoAI
        {
            get { return playerTwoAIFlag; }
            set { playerTwoAIFlag = value; }
        }

        ContentManager content;
        public ContentManager Content
        {
            get { return content; }
        }


        Texture2D creditScreen;
        
        PlayerIndex playerOneControllerIndex;
        public PlayerIndex PlayerOneController
        {
            get { return playerOneControllerIndex; }
            set { playerOneControllerIndex = value; }
        }

        PlayerIndex playerTwoControllerIndex;
        public PlayerIndex PlayerTwoController
        {
            get { return playerTwoControllerIndex; }
            set { playerTwoControllerIndex = value; }
        }

        /// <summary>
        /// Holds the pad whose release is watched. Before any press, it holds the enum default,
        /// PlayerIndex.One.
        /// </summary>
        PlayerIndex activeController;

        
        
        
        public CreditState(ContentManager manager)
        {
            endGame = false;

            this.content = manager;

            creditScreen = Content.Load<Texture2D>("Screens/creditscreen");
        }

        public void resetState()
        {
            endGame = false;
            buttonALatch = false;
        }

        public void Update(GameTime gameTime)
        {

            GamePadButtons playerOneButtons = GamePad.GetState(playerOneControllerIndex).Buttons;

            // Player one's press is only taken while the latch is clear. While player one holds A,
            // the else branch lets a human player two press A, which clears the latch and moves
            // watching to their pad.
            if (playerOneButtons.A == ButtonState.Pressed && !buttonALatch)
            {
                buttonALatch = true;
                activeController = playerOneControllerIndex;
            }
            else
            {
                GamePadButtons playerTwoButtons = GamePad.GetState(playerTwoControllerIndex).Buttons;

                if (playerTwoButtons.A == ButtonState.Pressed && buttonALatch && !IsPlayerTwoAI)
                {
                    buttonALatch = false;
                    activeController = playerTwoControllerIndex;
                }

            }

            // For example, player one presses A, which sets the latch and makes player one active.
            // Frames later they let go, so A reads Released with the latch still set, EndGame
            // becomes true and the latch clears.
            GamePadButtons currentActiveButtons = GamePad.GetState(activeController).Buttons;

            if (currentActiveButtons.A == ButtonState.Released && buttonALatch)
            {
                endGame = true;
                buttonALatch = false;
            }
        }

        public void Draw(Rectangle screenRect, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            //Clears the background to White
            graphics.GraphicsDevice.Clear(Color.White);

            // Stretches the texture to fill screenRect with no tint.
            spriteBatch.Draw(creditScreen, screenRect, Color.White);

            
        }


    }
}
