/*
 * Collects name, email, phone and comment fields for a feedback panel and remembers them in
 * PlayerPrefs between openings. SaveComment posts them as a form to urlComment plus ".php", and
 * WaitForUpdateRequest waits for the reply. checkAlert marks a request in flight, so one reply
 * produces one alert. A reply of exactly "Comment_Ok" schedules OnBackButton1 one second later,
 * and that method hides the parent object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SendComment : MonoBehaviour
{
    public string urlComment;

    public Transform name, email, phone, comment;
    string echo;
    WWW www;

    public Transform comment_alert;
    public Transform fullField_alert;
    public Transform noConnection_alert;
    public Transform loading;

    bool checkAlert;

    /// <summary>
    /// Restores the last typed values each time the panel is shown, then messages the camera to
    /// target this panel and call Half.
    /// </summary>
    void OnEnable ()
    {
        loading.renderer.enabled = false;
        checkAlert = false;
        string s = PlayerPrefs.GetString("Name_Comment", string.Empty);
        name.GetComponent<InputField>().text = s;
        s = PlayerPrefs.GetString("Email_Comment", string.Empty);
        email.GetComponent<InputField>().text = s;
        s = PlayerPrefs.GetString("Phone_Comment", string.Empty);
        phone.GetComponent<InputField>().text = s;
        s = PlayerPrefs.GetString("Comment", string.Empty);
        comment.GetComponent<InputField>().text = s;
        Camera.main.SendMessage("TargetToTrig", transform);
        Camera.main.SendMessage("Half");
    }

    void SaveComment()
    {
        // Once a successful send has scheduled the close, or while a send is loading, further
        // sends are ignored.
        if (IsInvoking("OnBackButton1") || checkAlert)
            return;

        string n = name.GetComponent<InputField>().text;
        string e = email.GetComponent<InputField>().text;
        string p = phone.GetComponent<InputField>().text;
        string c = comment.GetComponent<InputField>().text;

        // The fields are stored before the request starts, so the text survives a failed send or a
        // closed panel.
        PlayerPrefs.SetString("Name_Comment", n);
        PlayerPrefs.SetString("Email_Comment", e);
        PlayerPrefs.SetString("Phone_Comment", p);
        PlayerPrefs.SetString("Comment", c);

        WWWForm form = new WWWForm();

        bool fieldFull = false;
        if(n == string.Empty)
            fieldFull = true;
        if(e == string.Empty)
            fieldFull = true;
        if(p == string.Empty)
            fieldFull = true;
        if(c == string.Empty)
            fieldFull = true;

        form.AddField("name", n);
        form.AddField("email", e);    
        form.AddField("mobile", p);  
        // Only the sent copy carries the fixed prefix; the copy stored in PlayerPrefs stays as
        // typed.
        form.AddField("comment", "[Nabard-e-Hoor]//  " + c);    

        // Set before the request starts and cleared when the reply arrives in
        // WaitForUpdateRequest.
        checkAlert = true;  
        loading.renderer.enabled = true;

        www = new WWW( urlComment + ".php", form);
        StartCoroutine(WaitForUpdateRequest(www));
    }

    void CommentData()
    {
    }

    IEnumerator WaitForUpdateRequest(WWW www1)
    {
        // Yielding a WWW resumes the coroutine once the download finishes, whether or not it
        // failed.
        yield return www1;
        // check for errors
        echo = www1.text;
        loading.renderer.enabled = false;
        if (checkAlert)
        {
            checkAlert = false;
            // Any reply without a transport error plays comment_alert, including a server answer
            // other than "Comment_Ok". Only that exact text also closes the panel.
            if (www1.error == null)
            {
                print(www1.text);
                if (www1.text == "Comment_Ok")
                {
                    Invoke("OnBackButton1", 1);
                }

                comment_alert.SendMessage("PlayAnimation"); //Alert
                print("Connection");
            }
            else
            {
                noConnection_alert.SendMessage("PlayAnimation");
                print("NoConnection");
            }

        }
    }

    void OnBackButton1()
    {
        Camera.main.SendMessage("In");
        transform.parent.gameObject.SetActive(false);           
    }
}
