/*
 * Ends the run through SceneController whenever an object tagged Player enters this arrow's
 * trigger.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            SceneController.Instance.handleOnDeathLogic();
        }
    }

}
