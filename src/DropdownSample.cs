/*
 * Shows both dropdowns' selected indices in a text label when the button handler runs. If the
 * placeholder dropdown has no selection, the label shows an error message instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked, and -1 counts as no selection. For example,
        // values 0 and 2 produce "Selected values:\n0 - 2", with the dropdown without a
        // placeholder listed first.
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:\n"
                + dropdownWithoutPlaceholder.value.ToString()
                + " - "
                + dropdownWithPlaceholder.value.ToString()
            : "Error: Please make a selection";
    }
}
