using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//Перекрашивает шрифты в указанный цвет.
public class TextRepainter : MonoBehaviour
{
    [SerializeField] Color _textColor = new Color(1f, 1f, 1f, 1f); //цвет текста
    [SerializeField] List<GameObject> _prefabPanelList = new List<GameObject>(); //префабы со сценами (например, DownPanel всех сцен)
    [SerializeField] List<GameObject> _alwaysRepaintPrefabList = new List<GameObject>(); //префабы со сценами (например, DownPanel всех сцен)
    [SerializeField] List<string> _spritePanelNames = new List<string>(); //Имена спрайтов, к которым переопределяется цвет текста


    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Editor-only action run from the component's context menu; it recolours texts across all
    /// loaded scenes plus the listed prefabs.
    /// </summary>
    [ContextMenu("Repaint")]
    private void ReplaceText()
    {
        List<GameObject> rootObjectList = new List<GameObject>();
        //цикл перебора всех сцен
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            GameObject[] rootObjects = SceneManager.GetSceneAt(i).GetRootGameObjects();
            foreach (GameObject rootObject in rootObjects)
            {
                rootObjectList.Add(rootObject);
            }
        }
        foreach (GameObject rootObject in rootObjectList)
        {
            RepaintTexts(rootObject.transform);
        }

        foreach (GameObject rootObject in _prefabPanelList)
        {
            RepaintTexts(rootObject.transform);
        }

        foreach (GameObject rootObject in _alwaysRepaintPrefabList)
        {
            RepaintTexts(rootObject.transform,alwaysRepaint:true);
        }
    }

    /// <summary>
    /// The second test accepts rects with negative width or height by comparing min and max of each
    /// axis.
    /// </summary>
    private bool Contain(Rect rectContains, Rect rectContained)
    {
        if (rectContains.xMin <= rectContained.xMin &&
            rectContains.yMin <= rectContained.yMin &&
            rectContains.xMax >= rectContained.xMax &&
            rectContains.yMax >= rectContained.yMax)
        {
            return true;
        }

        if (Mathf.Min(rectContains.xMin, rectContains.xMax) <= Mathf.Min(rectContained.xMin, rectContained.xMax) &&
            Mathf.Min(rectContains.yMin, rectContains.yMax) <= Mathf.Min(rectContained.yMin, rectContained.yMax) &&
            Mathf.Max(rectContains.xMin, rectContains.xMax) >= Mathf.Max(rectContained.xMin, rectContained.xMax) &&
            Mathf.Max(rectContains.yMin, rectContains.yMax) >= Mathf.Max(rectContained.yMin, rectContained.yMax))
        {
            return true;
        }

        return false;
    }

    private void ChangeColor(Text text, RectTransform parent)//метод смены цвета текста. Парент должен быть обязательно с изображением
    {
        if (parent != null)
        {
            //вычисляем координаты текста с якорем - центром окружающего его события - панели
            Vector2 pos = new Vector2();
            RectTransform curr = text.rectTransform;
            // Sums local positions up to the panel to get the text's offset in the panel's space;
            // parent must be an ancestor of the text.
            while (curr != parent)
            {
                pos += new Vector2(curr.localPosition.x, curr.localPosition.y);
                curr = curr.parent.GetComponent<RectTransform>();
            }
            Rect parentRect = parent.rect;
            //текст сдвигается относительно родителя. Обратный сдвиг необходим для приведения системы координат к текущей
            Rect currentTextRect = new Rect(text.rectTransform.rect.xMin + pos.x, text.rectTransform.rect.yMin + pos.y, text.rectTransform.rect.width, text.rectTransform.rect.height);
            
            bool isContain = Contain(parentRect, currentTextRect);
            if (isContain) 
            {
                // Only a panel with an enabled Image whose sprite name is listed causes a
                // recolour; the first enclosing enabled Image otherwise stops the search.
                if (parent.GetComponent<Image>() != null && parent.GetComponent<Image>().enabled)
                {
                    if (parent.GetComponent<Image>().sprite != null &&
                        IsInNamelist(parent.GetComponent<Image>().sprite.name))
                    {
                        text.color = _textColor;
                    }
                    else return;
                }
                else
                {
                    // Recursion ends when the walk goes above the root or reaches a plain (non-UI)
                    // transform, where parent becomes null.
                    ChangeColor(text, parent.parent as RectTransform);
                    //не найден прямой родитель в качестве Image, переходим на уровень выше
                }
            }
            else
            {
                ChangeColor(text, parent.parent as RectTransform);
                //не найдена текущая панель обходит все дочернии события, переходим на уровень выше
            }
        }
    }

    private void RepaintTexts(Transform trns, bool alwaysRepaint = false)
    {
        List<Text> listText = FindAllComponents<Text>(trns);
        foreach (var item in listText)
        {
            // Forced colour is applied first; the panel check below may then set the same colour
            // again.
            if (alwaysRepaint) item.color = _textColor;
            ChangeColor(item, item.rectTransform.parent as RectTransform);
        }
    }

    private List<T> FindAllComponents<T>(Transform trns)
    {
        List<T> foundComponents = new List<T>();
        if (trns.GetComponent<T>() != null)
        {
            foundComponents.Add(trns.GetComponent<T>());
        }
        for (int i = 0; i < trns.childCount; i++)
        {

            // Children are added here and again by the recursive call, which also checks its own
            // root, so each descendant appears twice in the list.
            Transform ch = trns.GetChild(i);
            if (ch.GetComponent<T>() != null)
            {
                foundComponents.Add(ch.GetComponent<T>());
            }
            foreach (T item in FindAllComponents<T>(ch))
            {
                foundComponents.Add(item);
            }
        }
        return foundComponents;
    }

    private bool IsInNamelist(string name)
    {
        if (_spritePanelNames.Find(x => x == name) != null)
        {
            return true;
        }
        return false;
    }
}
