// The look of a notification.
public enum NotificationType
{
	tutorial,
	lockedWorld,
	notEnoughCoins
}
