/*
 * Abstract Unity component that starts a purchase of the Inspector-set product through
 * BillingManager.Purchase. It passes the static UserId, five optional ints, five strings and the
 * subclass's Success, Failure and Finally callbacks. The click handler buys only when the onClick
 * flag is set.
 */
using UnityEngine;

namespace Cross.Android {
    public abstract class BillingController : MonoBehaviour {
        [SerializeField] protected BillingProductId billingProductId;
        [SerializeField] private bool onClick;
        /// <summary>
        /// Optional extras sent by the parameterless Purchase, hidden from the Inspector so they
        /// are set from code.
        /// </summary>
        [HideInInspector] public int? int01;
        [HideInInspector] public int? int02;
        [HideInInspector] public int? int03;
        [HideInInspector] public int? int04;
        [HideInInspector] public int? int05;
        [HideInInspector] public string string01;
        [HideInInspector] public string string02;
        [HideInInspector] public string string03;
        [HideInInspector] public string string04;
        [HideInInspector] public string string05;

        // アカウント作成した後に呼び出す
        public static void Initialize(int userId) {
            // UserId is 0 until this runs, and every Purchase sends whatever value it holds.
            UserId = userId;
        }

        public static int UserId {
            get;
            private set;
        }

        public BillingProductId BillingProductId {
            get {
                return billingProductId;
            }
        }

        public virtual void Purchase() {
            BillingManager.Purchase(
                UserId,
                billingProductId,
                int01, int02, int03, int04, int05,
                string01, string02, string03, string04, string05,
                Success, Failure, Finally
                );
        }
        /// <summary>
        /// Sends the arguments instead of the fields, leaving the fields unchanged.
        /// </summary>
        public virtual void Purchase(
            int? int01, int? int02, int? int03, int? int04, int? int05,
            string string01, string string02, string string03, string string04, string string05
        ) {
            BillingManager.Purchase(
                UserId,
                billingProductId,
                int01, int02, int03, int04, int05,
                string01, string02, string03, string04, string05,
                Success, Failure, Finally
                );
        }

        void OnClick() {
            if (!onClick) {
                return;
            }
            OnClickExecute();
        }

        /// <summary>
        /// Override point for subclasses that need a different action on click.
        /// </summary>
        protected virtual void OnClickExecute() {
            Purchase();
        }

        /// <summary>
        /// Passed to BillingManager, which decides when each is invoked.
        /// </summary>
        public abstract void Success(JsonOperation jo);
        public abstract void Failure(JsonOperation jo);
        public abstract void Finally(JsonOperation jo);
    }
}
