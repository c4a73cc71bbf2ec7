/*
 * Hides its object at start when the rating prompt is enabled and the user either hasn't been
 * asked yet or said they dislike the app.
 */
using UnityEngine;

public class HideRateButtonIfDisliked: MonoBehaviour 
{
    void Start () 
    {
        if (DoYouLikeThisApp.DoYouLikeThisGameRundays > 0)
        {
            if (!DoYouLikeThisApp.IsUserAskedForRating || DoYouLikeThisApp.UserDislikeTheApp)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
