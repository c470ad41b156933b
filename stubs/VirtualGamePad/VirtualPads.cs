// Stand-in for Xbox 360 controllers, which these machines do not have. It plugs SDL virtual game
// controllers into the SDL library that the game itself loaded, so MonoGame's GamePad reads them
// as real pads, and lets a test or the startup hook press their buttons and tilt their sticks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace VirtualGamePad
{
    /// <summary>
    /// Pads 1 to 4, in the order MonoGame numbers them (PlayerIndex.One to Four).
    /// </summary>
    public static class VirtualPads
    {
        private const string Sdl = "SDL2";
        private const uint SdlInitGameController = 0x2000;
        private const int GameControllerType = 1;
        private const int LeftStickX = 0;
        private const int LeftStickY = 1;

        /// <summary>
        /// SDL's standard mapping for a virtual controller with 15 buttons.
        /// </summary>
        private static readonly Dictionary<string, int> buttons = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "A", 0 }, { "X", 2 }, { "Back", 4 }, { "Start", 6 }, { "Up", 11 }, { "Down", 12 },
        };

        private static readonly object padLock = new object();
        private static readonly IntPtr[] joysticks = new IntPtr[4];

        static VirtualPads()
        {
            NativeLibrary.SetDllImportResolver(typeof(VirtualPads).Assembly,
                (name, assembly, path) => name == Sdl ? NativeLibrary.Load(loadedSdlPath()) : IntPtr.Zero);
        }

        /// <summary>
        /// Blocks until the game has loaded SDL and started its game controller subsystem.
        /// </summary>
        public static void WaitForGame()
        {
            while (loadedSdlPath() == null || SDL_WasInit(SdlInitGameController) == 0)
            {
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Plugs pad 1 to 4 in as a new virtual controller, released and centred.
        /// </summary>
        public static void Plug(int pad)
        {
            lock (padLock)
            {
                if (joysticks[pad - 1] != IntPtr.Zero)
                {
                    return;
                }
                int device = SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0);
                joysticks[pad - 1] = SDL_JoystickOpen(device);
                SDL_JoystickUpdate();
            }
        }

        /// <summary>
        /// Pulls pad 1 to 4 out, as a cable would.
        /// </summary>
        public static void Unplug(int pad)
        {
            lock (padLock)
            {
                IntPtr joystick = joysticks[pad - 1];
                if (joystick == IntPtr.Zero)
                {
                    return;
                }
                int instance = SDL_JoystickInstanceID(joystick);
                SDL_JoystickClose(joystick);
                joysticks[pad - 1] = IntPtr.Zero;
                for (int device = 0; device < SDL_NumJoysticks(); device++)
                {
                    if (SDL_JoystickGetDeviceInstanceID(device) == instance)
                    {
                        SDL_JoystickDetachVirtual(device);
                        break;
                    }
                }
                SDL_JoystickUpdate();
            }
        }

        /// <summary>
        /// Presses or releases A, X, Back, Start, or the D-pad's Up or Down.
        /// </summary>
        public static void SetButton(int pad, string button, bool pressed)
        {
            if (!buttons.TryGetValue(button, out int index))
            {
                throw new FormatException("no button " + button);
            }
            lock (padLock)
            {
                SDL_JoystickSetVirtualButton(joystick(pad), index, (byte)(pressed ? 1 : 0));
                SDL_JoystickUpdate();
            }
        }

        /// <summary>
        /// Tilts the left stick; x and y run from -1 to 1, with y up as in XNA.
        /// </summary>
        public static void SetStick(int pad, float x, float y)
        {
            if (Math.Abs(x) > 1 || Math.Abs(y) > 1)
            {
                throw new FormatException("stick values run from -1 to 1");
            }
            lock (padLock)
            {
                // SDL's y axis grows downward.
                SDL_JoystickSetVirtualAxis(joystick(pad), LeftStickX, (short)(x * short.MaxValue));
                SDL_JoystickSetVirtualAxis(joystick(pad), LeftStickY, (short)(-y * short.MaxValue));
                SDL_JoystickUpdate();
            }
        }

        /// <summary>
        /// Carries out one command: "1 A down", "1 A up", "2 stick 0.7 -1", "2 unplug", "2 plug".
        /// </summary>
        public static void Apply(string command)
        {
            string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2 || !int.TryParse(words[0], out int pad) || pad < 1 || pad > 4)
            {
                throw new FormatException("expected a pad 1-4 and a command: " + command);
            }
            if (words.Length == 2 && words[1] == "plug")
            {
                Plug(pad);
            }
            else if (words.Length == 2 && words[1] == "unplug")
            {
                Unplug(pad);
            }
            else if (words.Length == 4 && words[1] == "stick")
            {
                SetStick(pad, float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture),
                    float.Parse(words[3], System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (words.Length == 3 && (words[2] == "down" || words[2] == "up"))
            {
                SetButton(pad, words[1], words[2] == "down");
            }
            else
            {
                throw new FormatException("unknown command: " + command);
            }
        }

        private static IntPtr joystick(int pad)
        {
            IntPtr handle = joysticks[pad - 1];
            if (handle == IntPtr.Zero)
            {
                throw new FormatException("pad " + pad + " is unplugged");
            }
            return handle;
        }

        /// <summary>
        /// The SDL library the game loaded, found among this process's mapped files, or null.
        /// </summary>
        private static string loadedSdlPath()
        {
            string line = File.ReadLines("/proc/self/maps").FirstOrDefault(l => l.Contains("libSDL2-2.0.so"));
            return line == null ? null : line.Substring(line.IndexOf('/'));
        }

        [DllImport(Sdl)] private static extern uint SDL_WasInit(uint flags);
        [DllImport(Sdl)] private static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(Sdl)] private static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] private static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)] private static extern int SDL_JoystickInstanceID(IntPtr joystick);
        [DllImport(Sdl)] private static extern int SDL_NumJoysticks();
        [DllImport(Sdl)] private static extern int SDL_JoystickGetDeviceInstanceID(int deviceIndex);
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] private static extern void SDL_JoystickUpdate();
    }
}
