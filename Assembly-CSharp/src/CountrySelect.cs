/*
 * Builds a vertical list of team entries under the panel's "Countries" child, one per team key.
 * Dragging scrolls the list with momentum that decays each frame and bounces at the ends. Once
 * released and slow, the entry nearest mid-height becomes the selected team: it is written to
 * UserData and GameControl is refreshed. LerpToSelectedElement then eases the list to hold that
 * entry in place. The title fades as the list scrolls, and UserData is saved when this object is
 * destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using RalroRo;
using RalroRo.Extensions;
using UnityEngine;

public class CountrySelect : MonoBehaviour
{
    public CyriTiaGUIPanel coutryPanel;

    /// <summary>
    /// Keyed by team key; ScrollPanel treats the first and last values as the top and bottom of the
    /// list.
    /// </summary>
    private Dictionary<string, CyriTiaGUIBase> Countries = new Dictionary<string, CyriTiaGUIBase>();

    /// <summary>
    /// StartPosition moves down one Step per entry, so entry n (from 0) sits at y = 0.5 - 0.2n,
    /// e.g. the fourth at -0.1.
    /// </summary>
    private Vector3 StartPosition = new Vector3(0.5f, 0.5f, 1);
    private Vector3 Step = new Vector3(0, 0.2f, 0);

    /// <summary>
    /// Per-frame scroll amount in pointer units, replaced while dragging and decayed by 5% per
    /// frame.
    /// </summary>
    private float deltaY;
    private float lastPosY;
    /// <summary>
    /// Null while dragging or coasting; LerpToSelectedElement acts only when it is set.
    /// </summary>
    private string selectedElement;
    private float selectedElementPosY;

    private void Start()
    {
        foreach (string country in Teams.Instance.TeamsDictionary.Keys)
        {
            var element = coutryPanel["Countries"].AddChild(
                (GameObject)Resources.Load("GUIPrefabs/Schemes/CountrySelectElement"), StartPosition, Teams.Get(country).Name);
            Countries.Add(country, element);
            element.gameObject.GetComponent<CountrySelectElement>().Set(Teams.Get(country));
            element.SetTexture(Teams.Get(country).Flag);

            StartPosition -= Step;
        }

        coutryPanel["Countries"].SortDrawingOrder();

        // A saved team that has no entry in the list is ignored, leaving the list unscrolled.
        if (StorageManager.Data<UserData>().SelectedTeam != null && Countries.ContainsKey(StorageManager.Data<UserData>().SelectedTeam))
        {
            selectedElement = StorageManager.Data<UserData>().SelectedTeam;                
        }

        // Scrolls the list so the selected entry sits at the top row offset. With no saved team
        // the list stays put and snaps to the entry nearest the centre.
        if (selectedElement != null)
        {
            coutryPanel["Countries"].transform.position = coutryPanel["Countries"].transform.position.SetY(
                coutryPanel.Rows - Countries[selectedElement].GetComponent<CyriTiaGUISprite>().WorldPosition().y);
            selectedElementPosY = (coutryPanel.Rows - Countries[selectedElement].WorldPosition().y);
        }

        lastPosY = Input.mousePosition.y;
        deltaY = 0;
        Debug.Log(StorageManager.Data<UserData>().SelectedTeam);
    }

    private void Update()
    {
        if (selectedElement != null && Input.GetMouseButtonDown(0))
        {
            if (coutryPanel["Back"].HitTest(Input.mousePosition))
            {

            }
        }

        // Mouse down only records the pointer. A held button turns each frame's pointer movement
        // into deltaY and drops the selection, so the lerp does not pull against the drag.
        if (Input.GetMouseButtonDown(0))
        {
            lastPosY = Input.mousePosition.y;
        }
        else if (Input.GetMouseButton(0))
        {
            deltaY = Input.mousePosition.y - lastPosY;
            lastPosY = Input.mousePosition.y;
            selectedElement = null;
        }

        // After release, a deltaY of 40 falls below the snap threshold of 10 after 28 frames.
        deltaY *= 0.95f;
        
        ScrollPanel();

        LerpToSelectedElement();

        // Alpha = (0.8·Rows - listY)/(0.2·Rows): opaque at listY = 0.6·Rows and transparent at
        // 0.8·Rows, so the title fades as the list moves up.
        coutryPanel["Title"].SetColor(Color.white.SetAlpha(((coutryPanel.Rows * 0.8f) - coutryPanel["Countries"].transform.position.y) / (coutryPanel.Rows * 0.2f)));
    }

    private void ScrollPanel()
    {
        
        coutryPanel["Countries"].transform.position = coutryPanel["Countries"].transform.position.AddY(deltaY);

        var firstElementPosition = Countries.Values.First().transform.position;
        var lastElementPosition = Countries.Values.Last().transform.position;

        // Past either end and still moving outward, the velocity flips and shrinks to 5% of
        // itself, giving a small bounce.
        if ((firstElementPosition.y < (coutryPanel.Rows / 2) && deltaY < 0) || (lastElementPosition.y > (coutryPanel.Rows / 2) && deltaY > 0))
        {
            deltaY *= -0.05f;
        }

        // Snapping waits for release, a speed under 10 and no current selection.
        if (!Input.GetMouseButton(0))
            if (Mathf.Abs(deltaY) < 10 && selectedElement == null)
            {
                // Finds the entry whose y is closest to Rows/2. Ties go to the first such entry
                // found by First.
                var minDistance =
                    Countries.Min(
                        x => Mathf.Abs(x.Value.transform.position.y - (coutryPanel.Rows / 2)));

                selectedElement =
                    Countries.First(d => (Mathf.Abs(d.Value.transform.position.y - (coutryPanel.Rows / 2))) == minDistance).
                              Key;

                // Written to UserData at once, but stored only in OnDestroy.
                StorageManager.Data<UserData>().SelectedTeam = selectedElement;

                selectedElementPosY = (coutryPanel.Rows - Countries[selectedElement].WorldPosition().y);
                // Goes through GameControl's static instance, so a GameControl must have run Awake
                // first.
                GameControl.Refresh();
                // With the velocity zeroed, only the lerp moves the list from here on.
                deltaY = 0;
            }
    }

    private void LerpToSelectedElement()
    {
        if (selectedElement == null)
        {
            return;
        }

        // Closes 10·deltaTime of the remaining gap each frame, about a sixth per frame at 60 fps.
        coutryPanel["Countries"].transform.position = coutryPanel["Countries"].transform.position.SetY(Mathf.Lerp(
            coutryPanel["Countries"].transform.position.y, selectedElementPosY, Time.deltaTime * 10));
    }

    private void OnDestroy()
    {
        StorageManager.Save(typeof(UserData));
    }
}

/// <summary>
/// Holds the team an entry stands for, set once when the list is built.
/// </summary>
public class CountrySelectElement : MonoBehaviour
{
    public Teams.Team Team;

    public void Set(Teams.Team team)
    {
        Team = team;

    }
}
