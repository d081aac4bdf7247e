using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
    int state;      // 0-не трогаем, 1-зажимают, 2-отпустили

    RectTransform rect;                         // Ссылка на трансформ колес управления

    //Кэшеруем
    public static float steerAngle;             // Угол поворота для колеса управления в 3Д

    public Transform tSteerWheelShip;           // Трансформ штурвала корабля
    public Transform tTailSteer;                // Трансформ хвоста корабля

    // Use this for initialization
    void Start()
    {
        rect = GetComponent<RectTransform>();
    }

    void Update()
    {
        UpdateSteerCanvas();
        UpdateSteerWheelShip();
    }

    void UpdateSteerWheelShip()
    {
        Vector3 steerWheelShipEuler = tSteerWheelShip.localRotation.eulerAngles;    // Штурвал корабля
        Vector3 tailShipEuler = tTailSteer.localRotation.eulerAngles;               // Хвост корабля

        steerWheelShipEuler.y = -steerAngle;
        // The rudder turns 0.4 of the wheel angle: 90 gives 36.
        tailShipEuler.z = steerAngle * 0.4f;

        tSteerWheelShip.localRotation = Quaternion.Euler(steerWheelShipEuler);
        tTailSteer.localRotation = Quaternion.Euler(tailShipEuler);
    }

    // Обновление состяния колеса в интерфейсе
    void UpdateSteerCanvas()
    {

        if (state == 1)
        {
            Vector3 touchPos = Vector3.zero;        // Экранная точка нажатия
            float dot;                              // Скалярное произведение для определения направления
            float targetAngle;
            float currRectAngle;                    // Текущий угол колеса

            touchPos = GetTouch().position;

            Vector2 rotatePoint = touchPos - rect.position;     // находим точку будущего поворота колеса управления

            Debug.DrawRay(rect.position, rotatePoint.normalized * 200f, Color.green);

            // Angle is unsigned (0..180). Clamping to 90 limits the wheel to a quarter turn, and a
            // touch below centre still reads 90.
            targetAngle = Vector2.Angle(Vector2.up, rotatePoint);       // Угол между двумя векторами нацеливания курса нос->курсор движения
            dot = Vector2.Dot(rotatePoint, Vector2.left);               // Определяем произведение для определения куда повернуть
            // A touch left of centre gives +1, so the angle is positive.
            dot = dot / Mathf.Abs(dot);                                 // Нормализуем его со знаком  1-услан право    -1-ушли влево
            targetAngle = Mathf.Clamp(targetAngle, 0.0f, 90.0f);         // Охватим угловым значением в требуемых пределах
            targetAngle = targetAngle * dot;                             // Добавляем направления



            currRectAngle = rect.localEulerAngles.z;                    // Текущий угол колеса управления
            // Maps localEulerAngles' 0..360 to -180..180, so 350 reads as -10.
            if (currRectAngle > 180.0f)
            {
                currRectAngle = currRectAngle - 360.0f;
            }

            // At most 7 degrees per frame toward the finger, so a quarter turn takes about 13
            // frames.
            currRectAngle = Mathf.MoveTowardsAngle(currRectAngle, targetAngle, 7f);
            rect.localEulerAngles = new Vector3(0.0f, 0.0f, currRectAngle);

            steerAngle = currRectAngle;
        }
        else if (state == 2)
        {
            float currRectAngle;

            currRectAngle = rect.localEulerAngles.z;                    // Текущий угол колеса управления
            if (currRectAngle > 180.0f)
            {
                currRectAngle = currRectAngle - 360.0f;
            }

            if (Mathf.Abs(currRectAngle) > 0)
            {
                // MoveTowardsAngle lands exactly on 0, so the state-0 branch is reached. From 90
                // this takes 18 frames.
                currRectAngle = Mathf.MoveTowardsAngle(currRectAngle, 0f, 5f);
            }
            else
            {
                state = 0;
            }

            rect.localEulerAngles = new Vector3(0.0f, 0.0f, currRectAngle);
            steerAngle = currRectAngle;
        }
    }

    public void Press()
    {
        state = 1;
    }

    public void Release()
    {
        state = 2;
    }

    /// <summary>
    /// Needs at least one active touch. With several touches, it picks the one nearest the wheel
    /// centre.
    /// </summary>
    public Touch GetTouch()
    {
        float minSquart = Mathf.Infinity;
        Touch tinput = Input.touches[0];

        if (Input.touches.Length == 1)
        {
            tinput = Input.touches[0];
        }
        else
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                Vector2 p = (Vector2)rect.position - Input.touches[i].position;
                if (p.sqrMagnitude < minSquart)
                {
                    minSquart = p.sqrMagnitude;
                    tinput = Input.touches[i];
                }
            }
        }

        return tinput;
    }
}
