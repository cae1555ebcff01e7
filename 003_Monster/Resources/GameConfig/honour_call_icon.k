ID	name	icon
1		god_1
2		god_2
3		god_3
4		god_4
5		god_5
6		god_6
7		god_7
8		god_8
