/*
 * MonoBehaviour with a private bootstrap method whose body is empty.
 */
using UnityEngine;

public class BBCloudServiceController : MonoBehaviour
{
    private void bootstrap()
    {
      }
}
