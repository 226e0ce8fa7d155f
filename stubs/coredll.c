/*
 * Stand-in for the device's coredll.dll, built as libcoredll.so beside CryptoGraph.exe.
 * Only PlaySound is here. This host has no sound device, so nothing is played: it tells on
 * stderr what it was handed and returns nonzero for a RIFF WAVE held in memory, 0 otherwise.
 */
#include <stdio.h>
#include <string.h>

int PlaySound(const unsigned char *sound, int module, int flags)
{
	unsigned int length;

	if (sound == NULL || memcmp(sound, "RIFF", 4) != 0 || memcmp(sound + 8, "WAVE", 4) != 0) {
		fprintf(stderr, "PlaySound: not a RIFF WAVE (flags 0x%x)\n", flags);
		return 0;
	}
	length = sound[4] | sound[5] << 8 | sound[6] << 16 | (unsigned int)sound[7] << 24;
	fprintf(stderr, "PlaySound: %u-byte wave, flags 0x%x, not played (no sound device)\n", length + 8, flags);
	return 1;
}
