/*
 * Runs a debug scene for the PlayHaven interface. PlayHaven is initialized with tokens from
 * GeneralConfig when the object wakes, and torn down when it is destroyed. Each GUI pass shows a
 * single Init button while uninitialized. Once initialized, it shows a Destroy button above four
 * buttons that request publisher content for fixed placement names. A private flag keeps the drawn
 * buttons in step with the Init and Destroy calls.
 */
using UnityEngine;

public class TestSceneManager : MonoBehaviour
{
    /// <summary>
    /// Mirrors whether Init has been called since the last Destroy. OnGUI reads it to choose which
    /// set of buttons to draw.
    /// </summary>
    private bool mIsPlayHavenInitialized = false;
    
    private static readonly string s_playHavenAppToken = GeneralConfig.PlayHavenToken;
    private static readonly string s_playHavenSecretKey = GeneralConfig.PlayHavenSecret;
    
	/// <summary>
	/// Because Awake initializes immediately, the first GUI pass shows Destroy and the content
	/// buttons rather than Init.
	/// </summary>
	void Awake()
    {
        PlayHavenInterface.Init( s_playHavenAppToken
                               , s_playHavenSecretKey );
        mIsPlayHavenInitialized = true;
    }
	
    /// <summary>
    /// Clears the flag after Destroy so the state matches if this object's GUI were drawn again.
    /// </summary>
    void OnDestroy()
    {
        PlayHavenInterface.Destroy();
        mIsPlayHavenInitialized = false;
    }
    
    void OnGUI()
    {
        float yGap      = 20.0f;
        float xGap      = 20.0f;
        float w         = 280;
        float h         = 80;
        // With h = 80 this gives 82, so consecutive buttons have a 2-pixel gap. The rows start at
        // y = 20, 102, 184, 266 and 348.
        float VERT_GAP  = (h + 2);
        
        float buttonX        = xGap;
        float buttonY        = yGap;
        float buttonWidth    = w;
        float buttonHeight   = h;
        
        GUI.depth = 2;
        
        // While uninitialized, only the Init button at the top row is drawn, so content requests
        // cannot be made.
        if( mIsPlayHavenInitialized == false )
        {
            if( GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Init") )
            {
                mIsPlayHavenInitialized = true;
                PlayHavenInterface.Init( s_playHavenAppToken
                                       , s_playHavenSecretKey );
            }
        }
        else
        {
            if( GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Destroy") )
            {
                PlayHavenInterface.Destroy();
                mIsPlayHavenInitialized = false;
            }
            
            // Each `buttonY += VERT_GAP` inside the Rect argument moves the shared cursor before
            // the rectangle is built. This places every content button one row below the previous
            // one.
            if( GUI.Button(new Rect(buttonX, buttonY += VERT_GAP, buttonWidth, buttonHeight), "game_launch") )
            {
                PlayHavenInterface.StartPublisherContentRequest( "game_launch"
                                                               , true         //bGetCachedContentIfAvailable
                                                               , true );      //bSendOpenCallback
            }
            
            if( GUI.Button(new Rect(buttonX, buttonY += VERT_GAP, buttonWidth, buttonHeight), "more_games") )
            {
                PlayHavenInterface.StartPublisherContentRequest( "more_games"
                                                               , true           //bGetCachedContentIfAvailable
                                                               , true );        //bSendOpenCallback
            }
                                           
            if( GUI.Button(new Rect(buttonX, buttonY += VERT_GAP, buttonWidth, buttonHeight), "store_launch") )
            {
                PlayHavenInterface.StartPublisherContentRequest( "store_launch"
                                                               , true           //bGetCachedContentIfAvailable
                                                               , true );        //bSendOpenCallback
            }
                                           
            if( GUI.Button(new Rect(buttonX, buttonY += VERT_GAP, buttonWidth, buttonHeight), "bank_launch") )
            {
                PlayHavenInterface.StartPublisherContentRequest( "bank_launch"
                                                               , true           //bGetCachedContentIfAvailable
                                                               , true );        //bSendOpenCallback
            }
        }
    }
}
