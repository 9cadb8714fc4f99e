using System.Linq;
using UnityEngine;
using TMPro;

/// <summary>
/// Keeps the line numbers beside the code field: "1\n2\n...\nN" for its N lines.
/// </summary>
public class LineNumberTextManager : MonoBehaviour
{
    private TMP_InputField newlineInputField;
    private TMP_InputField codeInputField;

    void Start()
    {
        newlineInputField = GetComponent<TMP_InputField>();
        codeInputField = GameObject.FindWithTag("Code InputField").GetComponent<TMP_InputField>();
        codeInputField.onValueChanged.AddListener(text => FixLineNumbers());
        FixLineNumbers();
    }

    /// <summary>
    /// Writes one number for each line of the code field.
    /// </summary>
    public void FixLineNumbers()
    {
        int lineCount = codeInputField.text.Split('\n').Length;
        newlineInputField.text = string.Join("\n", Enumerable.Range(1, lineCount));
    }
}
