/*
 * Shows a downloaded promotional image as a clickable button. Start runs once per instance and
 * keeps the root across scene loads. It then starts two downloads in parallel: a descriptor whose
 * text becomes the link, and the image. The image and button appear only if AdShown is still true
 * once the texture is set. An error in either download clears AdShown. A click opens whatever id
 * holds at that moment.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MyCrossPromo : MonoBehaviour
{
    public bool onetime;
    public Button bt;
    public RawImage img;
    public bool AdShown;
    public bool LogOn;
    string DescriptorUrl = "https://promo.example/descriptor";
    string ImageUrl = "https://promo.example/image";
    string id = "com.garvaro.superskyflydaddy";
    public void Reactive()
    {
        img.enabled = true;
        bt.enabled = true;
    }
    void Start()
    {

        // Guards against the setup running a second time, which would add a duplicate click
        // listener.
        if (onetime) return;
        DontDestroyOnLoad(transform.root);
        img = GetComponent<RawImage>();
        bt = GetComponent<Button>();
        // Hidden until the image arrives. Reactive can show it again later.
        img.enabled = false;
        AdShown = true;

        StartCoroutine(DownloadJsonDescriptor( ));
        StartCoroutine(DownloadImage());
        // The sort order places this canvas above canvases with a lower order.
        transform.root.GetComponent<Canvas>().sortingOrder = 10;
           bt.onClick.AddListener(() =>
            {
            play();
            });

        


        onetime = true;
    }
    IEnumerator DownloadJsonDescriptor()
    {
        AdShown = true;
        WWW www = new WWW(DescriptorUrl);
        yield return www;
        if (www.error != null)
        {
            AdShown = false;
            Debug.LogError("CrossPromo: WWW error: " + www.error);
        }
        else
        {
            if (LogOn) Debug.Log("CrossPromo: Descriptor downloaded");
            // Decodes the raw bytes as UTF-8 so the whole response body becomes the new link.
            string responseString = System.Text.Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);
            yield return StartCoroutine(HandleResponse(responseString));
        }
    }

    IEnumerator HandleResponse(string responseJson)
    {
        // The response text is used as is as the link for play. Until it arrives, the initial
        // value is used.
        id = responseJson;
        Debug.Log(responseJson);
        yield return new WaitForEndOfFrame();
    }
    IEnumerator DownloadImage()
    {
        WWW www = new WWW(ImageUrl);
        yield return www;

        if (www.error != null)
        {
            AdShown = false;
            Debug.LogError("Cross Image: WWW error: " + www.error);
        }
        else
        {
            if (LogOn) Debug.Log("Cross Image: Descriptor downloaded");
            yield return StartCoroutine(Imag(www.texture));
        }

    }

    public IEnumerator Imag(Texture texture)
    {
        img.texture = texture;
        yield return new WaitForEndOfFrame();
        // A descriptor error that arrives before this point keeps the image hidden, even if the
        // image itself downloaded.
        if (AdShown)
        {
            bt.gameObject.SetActive(true);
            img.enabled = true;
        }
    }
    public void play()
    {
        Application.OpenURL(id);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
