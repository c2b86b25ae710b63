using UnityEngine;

namespace MissionELLATEC2018
{
    
    //Triggers "ExamPaperProp" which will then call event "OnReachedDestination" and do what it's supposed to do.
    public class ExamPaperDestinationTrigger : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            ExamPaperProp examPaperProp = other.GetComponent<ExamPaperProp>();
            if (examPaperProp != null)
                examPaperProp.OnReachedDestination();
        }
    }
}
