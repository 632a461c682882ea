/*
 * Runs every test against one Game1 on one dedicated thread. Run queues a test body on that
 * thread, waits for it, and rethrows any failure on the test thread. The first Run points saves at
 * a per-process temp folder, builds the game, attaches a virtual SDL joystick, and runs one frame.
 * After that, tests drive time themselves: Step updates every component and draws the screen
 * manager, Update advances a level alone, and both take each frame from one shared clock. Parallel
 * test runs are turned off because every test shares this one game.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using EscapeHellPrison2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EscapeHellPrison2.Tests
{
    /// <summary>
    /// One real Game1 for the whole run, on one thread as MonoGame wants, with a virtual SDL game
    /// controller as player one's pad, and simulated frames of 1/60 s.
    /// </summary>
    static class GameHost
    {
        /// <summary>
        /// This is the queue of bodies for the game thread. It is never completed, so the thread
        /// that drains it lives as long as the process.
        /// </summary>
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Game1 game;
        static TimeSpan total;
        public static readonly TimeSpan Frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "ehp2-tests-" + Environment.ProcessId);

        static GameHost()
        {
            // The thread is a background thread, so it does not keep the test process alive after
            // the run.
            new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
        }

        public static void Run(Action<Game1> body)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        // The game is built lazily, on this thread, the first time any test runs.
                        if (game == null)
                            Start();
                        body(game);
                    }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                // Blocks the test thread until the body has finished or failed.
                done.Wait();
            }
            if (error != null)
                error.Throw();
        }

        static void Start()
        {
            Environment.SetEnvironmentVariable("EASYSTORAGE_ROOT", SaveFolder);
            game = new Game1();
            Pad.Attach();
            // RunOneFrame first initializes the game and loads content, so the ScreenManager and
            // components exist for the first test.
            game.RunOneFrame();
        }

        public static GameTime NextTime()
        {
            // The clock is shared by every test and only grows. Frame is 166666 ticks, so the
            // tenth call gives a total of 1666660 ticks.
            total += Frame;
            return new GameTime(total, Frame);
        }

        /// <summary>Runs the screens for a number of frames: update, then draw.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                GameTime time = NextTime();
                // ToArray takes a snapshot, so a component that adds or removes components does
                // not break the loop. Only the ScreenManager is drawn.
                foreach (IUpdateable component in game.Components.OfType<IUpdateable>().ToArray())
                    component.Update(time);
                game.ScreenManager.Draw(time);
            }
        }

        /// <summary>Leaves only the given screens on the stack.</summary>
        public static void Reset(params GameScreen[] screens)
        {
            // GetScreens returns an array copy, so removing screens while looping over it is fine.
            foreach (GameScreen screen in game.ScreenManager.GetScreens())
                game.ScreenManager.RemoveScreen(screen);
            foreach (GameScreen screen in screens)
                game.ScreenManager.AddScreen(screen, null);
            // Releases any button or stick left down by an earlier test.
            Pad.Release();
        }

        public static T Top<T>() where T : GameScreen
        {
            // Last is the top of the stack. The result is null when the top screen is not a T.
            return game.ScreenManager.GetScreens().Last() as T;
        }

        /// <summary>Presses a button for one frame and lets it go the next.</summary>
        public static void Press(int button)
        {
            Pad.Button(button, true);
            Step();
            Pad.Button(button, false);
            Step();
        }

        /// <summary>Goes through the press-start screen so that a save device is selected.</summary>
        public static void SelectSaveDevice()
        {
            Reset(new BackgroundScreen(), new PressStartScreen());
            // Waits 40 frames, then holds A for two frames and releases it, without stepping after
            // the release.
            Step(40);
            Pad.Button(Pad.A, true);
            Step(2);
            Pad.Button(Pad.A, false);
        }

        public static T Field<T>(object target, string name)
        {
            // A Type passed as the target means a static field of that type, read with a null
            // instance.
            Type type = target as Type ?? target.GetType();
            // Climbs the base types until one of them declares the field. A name found nowhere
            // ends in an exception once the climb passes object.
            while (type.GetField(name, (System.Reflection.BindingFlags)60) == null)
                type = type.BaseType;
            return (T)type.GetField(name, (System.Reflection.BindingFlags)60).GetValue(target is Type ? null : target);
        }

        public static Level LoadLevel(string map, int difficulty = 0)
        {
            var content = new ContentManager(game.Services, "Content");
            // Spaces in the map string stand for line breaks, so "#.. #1X" is a two-row map.
            using (var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(map.Replace(' ', '\n'))))
                return new Level(content, stream, 0, game.ScreenManager.SpriteBatch, game, difficulty);
        }

        /// <summary>Updates a level, drawing it too where the code under test advances in Draw.</summary>
        public static void Update(Level level, int frames = 1, bool draw = false)
        {
            for (int i = 0; i < frames; i++)
            {
                GameTime time = NextTime();
                level.Update(time, new TouchCollection(), new AccelerometerState(), DisplayOrientation.Default);
                if (draw)
                    level.Draw(time);
            }
        }
    }

    /// <summary>
    /// A virtual game controller attached through the libSDL2 that MonoGame loaded.
    /// Buttons: 0 A, 1 B, 2 X, 3 Y, 4 Back, 6 Start, 11 DPadUp, 12 DPadDown; axes 0/1 left stick,
    /// 2/3 right stick (Y grows downward).
    /// </summary>
    static unsafe class Pad
    {
        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, DPadUp = 11, DPadDown = 12;
        static IntPtr joystick;
        static delegate* unmanaged[Cdecl]<int, int, int, int, int> attachVirtual;
        static delegate* unmanaged[Cdecl]<int, IntPtr> open;
        static delegate* unmanaged[Cdecl]<IntPtr, int, byte, int> setButton;
        static delegate* unmanaged[Cdecl]<IntPtr, int, short, int> setAxis;
        static delegate* unmanaged[Cdecl]<void> update;

        public static void Attach()
        {
            // On x64, the libSDL2 bundled beside the tests is preferred when present. Otherwise
            // the loader's default search finds it by name.
            string bundled = Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0");
            IntPtr sdl = NativeLibrary.Load(RuntimeInformation.ProcessArchitecture == Architecture.X64 && File.Exists(bundled) ? bundled : "libSDL2-2.0.so.0");
            attachVirtual = (delegate* unmanaged[Cdecl]<int, int, int, int, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtual");
            open = (delegate* unmanaged[Cdecl]<int, IntPtr>)NativeLibrary.GetExport(sdl, "SDL_JoystickOpen");
            setButton = (delegate* unmanaged[Cdecl]<IntPtr, int, byte, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton");
            setAxis = (delegate* unmanaged[Cdecl]<IntPtr, int, short, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualAxis");
            update = (delegate* unmanaged[Cdecl]<void>)NativeLibrary.GetExport(sdl, "SDL_JoystickUpdate");
            // Attaches a virtual game-controller joystick with 6 axes, 15 buttons and no hats,
            // then opens it by the device index that SDL returns.
            joystick = open(attachVirtual(1, 6, 15, 0));
        }

        public static void Button(int button, bool down)
        {
            setButton(joystick, button, (byte)(down ? 1 : 0));
            // SDL_JoystickUpdate pushes the new state, so the game sees it on its next poll.
            update();
        }

        public static void Axis(int axis, float value)
        {
            // Scales the range -1..1 to a signed 16-bit value. For example, 0.5 gives 16383.5,
            // which the cast truncates to 16383.
            setAxis(joystick, axis, (short)(value * 32767));
            update();
        }

        public static void Release()
        {
            // The counts match the 15 buttons and 6 axes attached in Attach.
            for (int b = 0; b < 15; b++)
                setButton(joystick, b, 0);
            for (int a = 0; a < 6; a++)
                setAxis(joystick, a, 0);
            update();
        }
    }
}
