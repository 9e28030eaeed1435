/*
 * Times named code sections between static Begin and End calls and reports their share of frame
 * time. The first Begin creates a hidden host object whose OnEnable registers it as the only
 * instance. That instance starts a coroutine which counts frames over 5000 ms windows. At the end
 * of each window the coroutine formats a table for the on-screen box and the log, then resets
 * every recording. Each Begin needs a matching End within the same frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;


///////////////////////////////////////////////////////////////////////////////
public class CodeProfiler : MonoBehaviour {

    //---------------------------------------------------------------------------
    private sealed class ProfilerRecording : Stopwatch
    {
        public string name;
        public int totalMilliseconds;
        public int iterations;


        /// <summary>
        /// One recording per id; Start and Stop accumulate across calls until the window's Reset.
        /// </summary>
        public ProfilerRecording( string id )
        {
            name = id;
        }

        /// <summary>
        /// These methods hide rather than override Stopwatch's, so only calls through a
        /// ProfilerRecording reference reach them.
        /// </summary>
        public new void Start()
        {
            ++iterations;
            base.Start();
        }

        public new void Stop()
        {
            // Each call adds at least 1 ms. For example, ten 0.2 ms calls record 10 ms. The base
            // Reset makes the next Start time only that call.
            totalMilliseconds += Mathf.Max( 1, (int)base.ElapsedMilliseconds );
            base.Reset();
        }

        public new void Reset()
        {
            totalMilliseconds = 0;
            iterations = 0;
            base.Reset();
        }
    }


    //---------------------------------------------------------------------------
    private readonly Rect displayRect = new Rect( 10f, 10f, 400, 300f );
    private const int COL_WIDTH =  10;
    private const int MS_PER_SAMPLE = 5000;


    //---------------------------------------------------------------------------
    private static StringBuilder                                displayText;
    private static Dictionary<string,ProfilerRecording>         recordings;
    private static Stack<ProfilerRecording>                     stack;
    private static bool                                         running;
    private static int                                          frameCount;
    private static CodeProfiler                                 instance;
    private static Stopwatch                                    stopwatch;

    /// <summary>
    /// Doubled braces escape, so each column becomes a left-aligned item such as {0,-10}.
    /// </summary>
    private static readonly string headerFormat =
        string.Format(
                "{{0,-{0}}}{{1,-{0}}}{{2,-{0}}}{{3,-{0}}}{{4,-{0}}}\n",
                COL_WIDTH );
    /// <summary>
    /// Record columns are right-aligned and 10 wide. The % format multiplies by 100.
    /// </summary>
    private static readonly string recordFormat =
        string.Format(
                "{{0,-{0}}}{{1,{0}:0.000%}}{{2,{0}:0.000ms}}{{3,{0}:0.000}}{{4,{0}:0.000ms}}\n",
                COL_WIDTH );


    //---------------------------------------------------------------------------
    private static void CreateInstance()
    {
        if ( instance == null )
        {
            GameObject go = new GameObject( "__Profiler__" );
            // AddComponent runs the new component's OnEnable, which registers it. This call then
            // sees the same instance and returns true.
            SetInstance( go.AddComponent<CodeProfiler>() );
        }
    }


    //---------------------------------------------------------------------------
    private static bool SetInstance( CodeProfiler inst )
    {
        // A second profiler is refused, and OnEnable destroys it.
        if (instance != null && instance != inst)
        {
            return false;
        }

        if ( instance == inst ) {
            return true;
        }

        // All shared state is rebuilt whenever a new instance registers, so earlier recordings are
        // dropped.
        recordings = new Dictionary<string,ProfilerRecording>(100);
        displayText = new StringBuilder("\n\nTaking initial readings...");
        stopwatch = new Stopwatch();
        stack = new Stack<ProfilerRecording>(100);

        frameCount = 0;
        running = true;
        instance = inst;

        return true;
    }


    //---------------------------------------------------------------------------
    private static void ClearInstance( CodeProfiler inst )
    {
        // Only the registered instance may clear the shared state.
        if ( instance != inst )
        {
            return;
        }

        recordings = null;
        displayText = null;
        stopwatch = null;

        instance = null;
        running = false;
    }


    //---------------------------------------------------------------------------
    void OnEnable()
    {
        if ( !SetInstance( this ) )
        {
            DestroyImmediate( this );
            return;
        }

        StartCoroutine(UpdateCoroutine());
    }


    //---------------------------------------------------------------------------
    void OnDisable()
    {
        // Stopping the coroutine first keeps it from reading the stopwatch after ClearInstance
        // nulls it.
        StopAllCoroutines();
        ClearInstance( this );
    }


    //---------------------------------------------------------------------------
    void OnGUI()
    {
        GUI.Box( displayRect, "Code Profiler" );
        GUI.Label( displayRect, string.Format("\n\n{0}", displayText) );
    }


    //---------------------------------------------------------------------------
    public static void Begin( string id )
    {
        // running is false until an instance registers, so the first Begin creates the host.
        if ( !running )
        {
            CreateInstance();
        }

        // Null and empty ids share one "<null>" recording.
        if ( string.IsNullOrEmpty( id ) )
        {
            UnityEngine.Debug.LogWarning(  "Empty profiler id!" );
            id = "<null>";
        }

        ProfilerRecording item = null;
        if ( !recordings.TryGetValue( id, out item ) )
        {
            item = new ProfilerRecording( id );
            recordings[ id ] = item;
        }

        item.Start();
        stack.Push( item );
    }


    //---------------------------------------------------------------------------
    public static void End()
    {
        // Closes the innermost open section, so nested sections must end in reverse order.
        ProfilerRecording item = stack.Pop();
        item.Stop();
    }


    //---------------------------------------------------------------------------
    public static void End( string id )
    {
        // The id is not checked; the most recent Begin is ended.
        End();
    }


    //---------------------------------------------------------------------------
    private static IEnumerator UpdateCoroutine()
    {
        while ( running )
        {
            if ( !stopwatch.IsRunning )
            {
                stopwatch.Start();
            }

            // Runs once per frame, so frameCount counts frames in the window. Any section still
            // open between frames is reported.
            while ( stopwatch.ElapsedMilliseconds < MS_PER_SAMPLE )
            {
                if ( stack.Count != 0 )
                {
                    UnityEngine.Debug.LogWarning( string.Format( "Unmatched Begin() and End()? stack count={0}", stack.Count ) );
                }

                ++frameCount;
                yield return null;
            }



            stopwatch.Stop();

            int totalMS = (int)stopwatch.ElapsedMilliseconds;

            // For example, 5000 ms over 250 frames gives 20 ms average and 50 fps.
            double avgMS = (double)totalMS / frameCount;
            double fps = 1000.0 / avgMS;

            // Setting Length to 0 clears the builder for reuse.
            displayText.Length = 0;

            displayText.AppendFormat( "Avg frame time: {0:0.#}ms, {1:0.#}fps\n", avgMS, fps );

            displayText.AppendFormat( headerFormat, "Label", "Total", "MS/frame", "Calls/fra", "MS/call" );

            foreach ( var itm in recordings.Values )
            {
                int recordedMS = itm.totalMilliseconds;

                double msPerFrame = (double)recordedMS / frameCount;
                // A fraction of the window. For example, 250 of 5000 ms is 0.05, shown as 5.000%.
                double percent = (double)recordedMS / totalMS;
                // A section not called in this window shows 0 ms per call.
                double msPerCall = itm.iterations == 0 ? 0 : (double)recordedMS / itm.iterations;
                double timesPerFrame = (double)itm.iterations / frameCount;

                displayText.AppendFormat(
                        recordFormat,
                        itm.name,
                        percent,
                        msPerFrame,
                        timesPerFrame,
                        msPerCall);

                // Each recording restarts from zero for the next window but keeps its dictionary
                // entry.
                itm.Reset();
            }

            UnityEngine.Debug.Log( displayText.ToString() );

            frameCount = 0;
            // The stopwatch restarts at the top of the next pass.
            stopwatch.Reset();
        }
    }
}
