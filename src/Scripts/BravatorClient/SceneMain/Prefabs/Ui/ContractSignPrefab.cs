/*
 * Shows a contract's priority on a sign. Initialisation stores the contract, writes its current
 * priority and subscribes to priority changes. Deactivate removes that subscription and drops the
 * contract, so a reused sign stops following it.
 */
using Bravator.Core.Domain.Contracts;
using TMPro;
using UnityEngine;
using Global;

namespace SceneMain.Prefabs.Ui
{
    public class ContractSignPrefab : EntityPrefab
    {
        [SerializeField] private TextMeshProUGUI _contractPriority;

        private IContract _contract;

        public void Init(IContract contract, Transform parentTransform)
        {
            InitInner(contract);

            transform.parent = parentTransform;
            transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Unlike the other overload, this keeps the current parent and places the sign at the
        /// given local position.
        /// </summary>
        public void Init(IContract contract, Vector3 position)
        {
            InitInner(contract);
            
            transform.localPosition = position;
        }

        private void InitInner(IContract contract)
        {
            Init();
            
            _contract = contract;
            UpdatePriorityText(contract.Priority);
            contract.OnPriorityChanged += OnContractPriorityChanged;
        }

        public override void Deactivate()
        {
            base.Deactivate();
            if (_contract != null)
            {
                _contract.OnPriorityChanged -= OnContractPriorityChanged;
                _contract = null;
            }
        }

        private void OnContractPriorityChanged()
        {
            UpdatePriorityText(_contract.Priority);
        }

        /// <summary>
        /// Priorities of 1 or less hide the label and leave its text untouched; for example, 3
        /// shows "3", while 1 hides the label.
        /// </summary>
        private void UpdatePriorityText(int contractPriority)
        {
            var displayPriority = contractPriority > 1;

            if (displayPriority)
                _contractPriority.text = contractPriority.ToString();
            _contractPriority.gameObject.SetActive(displayPriority);
        }
    }
}
