namespace PCollision2D
{

}
