/*
 * Generic document behaviour that maps field enum values of type T to the field behaviours set on
 * the component. On awake it hands itself to every QA field behaviour found under it.
 * TryFindFieldBhv returns the behaviour of the first mapping whose enum equals the given value, or
 * false with a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Document.Fields.Bhv;

namespace ResumePlease.Interview.Document.Bhv
{
    public class BaseDocumentBhv<T> : InterviewDocumentBhv, IDocumentBhv where T : Enum
    {
        public List<FieldEnumWithBhvModel<T>> fields;

        private List<QADocumentFieldBhv> qaDocumentFieldBhvList;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // GetComponentsInChildren also includes this object itself and, by default, only
            // active components.
            this.qaDocumentFieldBhvList = this.gameObject.GetComponentsInChildren<QADocumentFieldBhv>().ToList();
            this.qaDocumentFieldBhvList.ForEach(item => item.SetDocumentBhv(this));
        }

        public bool TryFindFieldBhv(Enum type, out BaseDocumentFieldBhv bhv)
        {
            bhv = null;
            // Enum equality also compares the enum type, so a value of another enum with the same
            // number does not match.
            var m = this.fields.Find(item => item.fieldEnum.Equals(type));
            if (m == null)
            {
                return false;
            }

            bhv = m.fieldBhv;
            return true;
        }
    }

    [Serializable]
    public class FieldEnumWithBhvModel<T> where T : Enum
    {
        public T fieldEnum;
        public BaseDocumentFieldBhv fieldBhv;
    }
}
