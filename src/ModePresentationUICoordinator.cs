/*
 * Fills the presentation overlay with the current mode's name and description in upper case, and
 * shows the overlay only between the gameplay controller's intro-began and intro-ended events.
 * Subscriptions are made in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class ModePresentationUICoordinator : MonoBehaviour 
{
    [SerializeField]
    private GameplayController gameplayController;
    [SerializeField]
    private ModePresentationUIController modePresentationUIRoot;
    
    public GameplayController GameplayController
    {
        get
        {
            return gameplayController;
        }
    }
    
    public ModePresentationUIController ModePresentationUIRoot
    {
        get
        {
            return modePresentationUIRoot;
        }
    }
     
    public void Awake()
    {
        BeginListeningToGameplayEvents();
        
        // Both the gameplay controller and the overlay must be assigned here; neither is checked
        // before use.
        ModePresentationUIRoot.ModeTitleLabel.text = this.GameplayController.GameplayMode.Config.ModeName.ToUpper();
        ModePresentationUIRoot.ModeDescriptionLabel.text = this.GameplayController.GameplayMode.Config.ModeDescription.ToUpper();
    }
    
    private void BeginListeningToGameplayEvents()
    {
        if(GameplayController == null) { return; }

        GameplayController.IntroBegan += GameplayControllerIntroBegan;
        GameplayController.IntroEnded += GameplayControllerIntroEnded;
    }
    public void GameplayControllerIntroBegan(GameplayController gameplayController)
    {
        // Nothing here sets the overlay's state before the first event, so until then it keeps
        // whatever active state it has in the scene.
        ModePresentationUIRoot.gameObject.SetActive(true);
    }

    public void GameplayControllerIntroEnded(GameplayController gameplayController)
    {
        ModePresentationUIRoot.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        EndListeningToGameplayEvents();
    }
    
    private void EndListeningToGameplayEvents()
    {
        if(GameplayController == null) { return; }

        GameplayController.IntroBegan -= GameplayControllerIntroBegan;
        GameplayController.IntroEnded -= GameplayControllerIntroEnded;
    }
}
