/*
 * Document behaviour keyed by GradFieldEnum, adding two tutorial anchor transforms.
 */
using UnityEngine;

namespace ResumePlease.Interview.Document.Bhv
{
    public class GradCertDocumentBhv : BaseDocumentBhv<GradFieldEnum>
    {
        public Transform tutorialPoint1;
        public Transform tutorialPoint2;
    }
}
