using UnityEngine;

public class DoYouLikeThisAppDialog : MonoBehaviour 
{

    // Use this for initialization
	void Start () 
    {
        //запоминяем что пользователь был спрошен
        DoYouLikeThisApp.IsUserAskedForRating = true;
        GA.LogEvent("DoYouLikeDialog", "Show", string.Empty, 0);
    }

    public void YesPressed()
    {
        DoYouLikeThisApp.UserDislikeTheApp = false;
        GA.LogEvent("DoYouLikeDialog", "Button", "Yes", 0);
    }
    
    public void NoPressed()
    {
        //запоминяем что игра не понравилась
        DoYouLikeThisApp.UserDislikeTheApp = true;
        GA.LogEvent("DoYouLikeDialog", "Button", "No", 0);
    }
}
