using System.Collections.Generic;
using TMPro;
using UnityEngine;
/// <summary>
/// Keeps separate free queues for cubes, spheres and lines; everything handed out is tracked in
/// activeMarkers until ReturnAllMarkersToPool runs.
/// </summary>
public class MarkerPoolManager
{
    private Queue<GameObject> availableCubeMarkers = new Queue<GameObject>();
    private Queue<GameObject> availableSphereMarkers = new Queue<GameObject>();
    private Queue<GameObject> availableLines = new Queue<GameObject>();

    private List<GameObject> activeMarkers = new List<GameObject>();

    private Transform activeParent;
    private Transform inactiveParent;

    private GameObject cubeMarkerPrefab;
    private GameObject sphereMarkerPrefab;
    private Material lineMaterial;

    public MarkerPoolManager(Transform activeParent, Transform inactiveParent,
                            GameObject cubeMarkerPrefab, GameObject sphereMarkerPrefab)
    {
        this.activeParent = activeParent;
        this.inactiveParent = inactiveParent;
        this.cubeMarkerPrefab = cubeMarkerPrefab;
        this.sphereMarkerPrefab = sphereMarkerPrefab;

        InitializePools();
    }

    #region Pool Initialization

    public void InitializePools()
    {
        // The material must exist before CreatePooledLine runs, since each line takes it at
        // creation.
        lineMaterial = new Material(Shader.Find("Sprites/Default"));

        // Pre-crear objetos para evitar instanciaciones durante gameplay
        for (int i = 0; i < 50; i++) // 50 de cada tipo para empezar
        {
            CreatePooledMarker(cubeMarkerPrefab, availableCubeMarkers);
            CreatePooledMarker(sphereMarkerPrefab, availableSphereMarkers);
        }

        for (int i = 0; i < 20; i++) // 20 líneas para empezar
        {
            CreatePooledLine();
        }

        // activeMarkers is empty right after construction, so this call only refreshes the counts
        // shown in the parent names.
        ReturnAllMarkersToPool();
        UpdatePoolCount();
    }

    #endregion

    #region Pool Management

    /// <summary>
    /// Obtiene un marker visual del pool
    /// </summary>
    /// <param name="laneAverageDirection">Actualiza la rotacion del transform a la instanciada, 
    /// de donde salga su dirección se manda estatica despues de el frame de instanciacion
    /// ya que Zenjec al instanciar la escena rompe las referencias de transform y mueve todo fuera de
    /// la instanciación nadamas, por ello en Wait for inicialization se arreglan la mayor parte de las
    /// referencias pordidas</param>
    public GameObject GetMarker(Vector3 position, string name, Color color, Vector3 scale, 
        MarkerType markerType, int laneID, Vector3 laneAverageDirection)
    {
        Queue<GameObject> pool = (markerType == MarkerType.CUBE) ? availableCubeMarkers : availableSphereMarkers;
        GameObject prefab = (markerType == MarkerType.CUBE) ? cubeMarkerPrefab : sphereMarkerPrefab;

        // An empty pool grows by one object instead of failing, so the pool never runs out but can
        // keep growing.
        if (pool.Count == 0)
        {
            CreatePooledMarker(prefab, pool);
        }

        GameObject marker = pool.Dequeue();
        SetupMarker(marker, position, name, color, scale, laneID, laneAverageDirection);
        activeMarkers.Add(marker);

        UpdatePoolCount();
        return marker;
    }

    /// <summary>
    /// Crea markers en el pool pero al no tener parent de escena
    /// Zenject los instancia fuera de escena
    /// </summary>
    private void CreatePooledMarker(GameObject prefab, Queue<GameObject> pool)
    {
        GameObject marker = UnityEngine.Object.Instantiate(prefab, inactiveParent);
        pool.Enqueue(marker);
    }

    private void SetupMarker(GameObject marker, Vector3 position, string name, Color color, Vector3 scale, 
        int laneID, Vector3 laneAverageDirection)
    {

        marker.transform.position = position;
        marker.name = name;
        marker.transform.localScale = scale;
        marker.transform.rotation = Quaternion.LookRotation(laneAverageDirection);
        // Reparenting under activeParent is what moves the marker from the inactive group into
        // view; the counts in the parent names follow from this.
        marker.transform.parent = activeParent;


        TextMeshProUGUI text = marker.GetComponentInChildren<TextMeshProUGUI>();


        if (text != null)
        
            text.text = $"{name.Replace("Cube_", "").Replace("Sphere_", "")}\n{laneID}";//<-Salto de linea entre laneID
        

        Renderer renderer = marker.GetComponent<Renderer>();
        if (renderer != null)
        {
            // Reading renderer.material creates a per-object material instance, so each marker can
            // carry its own colour.
            renderer.material.color = color;
        }
    }

    /// <summary>
    /// Obtiene una line visual del pool
    /// </summary>
    public GameObject GetLine(Vector3 from, Vector3 to, Color color, float width)
    {

        if (availableLines.Count == 0)
        {
            CreatePooledLine();
        }
        GameObject line = availableLines.Dequeue();
        SetupLine(line, from, to, color, width);
        activeMarkers.Add(line);

        UpdatePoolCount();
        return line;
    }

    private void CreatePooledLine()
    {
        // The name must contain "Line" so ReturnAllMarkersToPool sends it back to the line queue.
        var newObject = new GameObject("Line_PooledLine");
        newObject.transform.parent = inactiveParent;

        LineRenderer lineRenderer = newObject.AddComponent<LineRenderer>();

        lineRenderer.material = lineMaterial;
        lineRenderer.positionCount = 2;

        newObject.transform.parent = inactiveParent;
        availableLines.Enqueue(newObject);
    }

    private void SetupLine(GameObject line, Vector3 from, Vector3 to, Color color, float width)
    {

        LineRenderer lr = line.GetComponent<LineRenderer>();
        lr.startColor = lr.endColor = color;
        lr.startWidth = lr.endWidth = width;
        lr.SetPosition(0, from);
        lr.SetPosition(1, to);
        line.transform.parent = activeParent;
    }

    /// <summary>
    /// Devuelve todos los markers y líneas al pool
    /// </summary>
    public void ReturnAllMarkersToPool()
    {
        foreach (var marker in activeMarkers)
        {
            if (marker != null)
            {
                marker.transform.parent = inactiveParent;

                // Queue choice depends only on the object name: "Line" goes to lines, "Cube" to
                // cubes, anything else to spheres, so a marker name containing "Line" would end up
                // in the line queue.
                if (marker.name.Contains("Line"))
                {
                    availableLines.Enqueue(marker);
                }
                else if (marker.name.Contains("Cube"))
                {
                    availableCubeMarkers.Enqueue(marker);
                }
                else
                {
                    availableSphereMarkers.Enqueue(marker);
                }
            }
        }

        // Destroyed objects are skipped above and simply dropped when the list is cleared.
        activeMarkers.Clear();

        UpdatePoolCount();
    }

    #endregion
    private void UpdatePoolCount()
    {
        // The parent names carry the child counts, e.g. ActiveParent_12, so the pool sizes show in
        // the scene hierarchy.
        activeParent.name = $"ActiveParent_{activeParent.childCount}";
        inactiveParent.name = $"InactiveParent_{inactiveParent.childCount}";

    }
}
